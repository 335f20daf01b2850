/*
 * Converts a check document and its check protocol into one CheckProtocol model, with the DC as
 * context; all inputs and the result are non-null.
 */
using KE.API.ExternDocflowServiceV2.TransportObjects;
using TelnoVik.GARLENOR.LandaNex.Core.CheckTasks.Models;
using TelnoVik.GARLENOR.LandaNex.Core.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.CheckTasks.Converters
{
    public interface ICheckProtocolConverter
    {
        [NotNull] CheckProtocol Convert([NotNull] LandaNexCheckDocument checkDocument, [NotNull] LandaNexCheckProtocol checkProtocol, [NotNull] IDC dc);
    }
}
