/*
 * Contract turning one LandaNex protocol log record into a transport CheckLog. The caller supplies
 * the level string alongside the record.
 */
using JetBrains.Annotations;

using KE.API.ExternDocflowServiceV2.TransportObjects;
using TelnoVik.GARLENOR.LandaNex.Core.CheckTasks.Models;

namespace TelnoVik.GARLENOR.LandaNex.Core.CheckTasks.Converters
{
    public interface IKELiteCheckProtocolLogRecordToCheckLogConverter
    {
        [NotNull]
        CheckLog Convert([NotNull] LandaNexCheckProtocolLogRecord checkProtocolLogRecord,
                         [NotNull] string level);
    }
}
