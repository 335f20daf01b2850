/*
 * Contract that derives a protocol type string from a LandaNexCheckDocument and an IDC. Inputs and
 * output are annotated as not null.
 */
using JetBrains.Annotations;

using KE.API.ExternDocflowServiceV2;

using TelnoVik.GARLENOR.LandaNex.Core.CheckTasks.Models;
using TelnoVik.GARLENOR.LandaNex.Core.Data;


namespace TelnoVik.GARLENOR.LandaNex.Core.CheckTasks.Converters
{
    public interface IProtocolTypeConverter
    {
        [NotNull]
        string GetProtocolType([NotNull] LandaNexCheckDocument checkDocument, [NotNull] IDC dc);
    }
}
