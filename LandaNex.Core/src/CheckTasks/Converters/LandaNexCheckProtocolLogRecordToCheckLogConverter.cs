/*
 * Copies one check protocol log record into a CheckLog. Message and Source come from the record,
 * and Level comes from the caller, which CheckProtocolConverter sets to "error" or "warning".
 */
using System;
using KE.API.ExternDocflowServiceV2.TransportObjects;
using TelnoVik.GARLENOR.LandaNex.Core.CheckTasks.Models;

namespace TelnoVik.GARLENOR.LandaNex.Core.CheckTasks.Converters
{
    public class LandaNexCheckProtocolLogRecordToCheckLogConverter : IKELiteCheckProtocolLogRecordToCheckLogConverter
    {
        /// <summary>
        /// Both arguments must be non-null; Message and Source are copied without any checks.
        /// </summary>
        public CheckLog Convert(LandaNexCheckProtocolLogRecord checkProtocolLogRecord, string level)
        {
            if(checkProtocolLogRecord == null)
                throw new ArgumentNullException(nameof(checkProtocolLogRecord));
            if(level == null)
                throw new ArgumentNullException(nameof(level));
            return new CheckLog
                {
                    Level = level,
                    Message = checkProtocolLogRecord.Message,
                    Source = checkProtocolLogRecord.Source
                };
        }
    }
}
