/*
 * Declares mapping a DCType to the web editor's DraftType, which has only Fns and Stat values.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Service.LandaNexWebEditor.Api.V1.Documents.POCOs;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.LandaNexWebEditor.Api.V1.Documents
{
    public interface IDraftTypeConverter
    {
        DraftType Convert(DCType dcType);
    }
}
