/*
 * Contract mapping the API client DocumentType onto the internal LandaNexDocumentType enum.
 */
using Kontur.LandaNex.Api.Client.V1.CheckTasks.POCOs;


namespace TelnoVik.GARLENOR.LandaNex.Core.CheckTasks.Models.Converters
{
    public interface IDocumentTypeToLandaNexDocumentTypeConverter
    {
        LandaNexDocumentType Convert(DocumentType documentType);
    }
}
