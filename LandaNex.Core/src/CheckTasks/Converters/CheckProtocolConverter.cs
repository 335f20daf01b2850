/*
 * Turns one check protocol for a document into a CheckProtocol. The protocol type comes from the
 * injected type converter, and the counts are the lengths of the Errors and Warnings arrays. Logs
 * holds every error record followed by every warning record, each mapped by the log converter with
 * the level "error" or "warning".
 */
using System;
using System.Linq;
using JetBrains.Annotations;
using KE.API.ExternDocflowServiceV2.TransportObjects;
using TelnoVik.GARLENOR.LandaNex.Core.CheckTasks.Models;
using TelnoVik.GARLENOR.LandaNex.Core.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.CheckTasks.Converters
{
    public class CheckProtocolConverter : ICheckProtocolConverter
    {
        private readonly IKELiteCheckProtocolLogRecordToCheckLogConverter checkLogConverter;
        private readonly IProtocolTypeConverter protocolTypeConverter;

        public CheckProtocolConverter([NotNull] IKELiteCheckProtocolLogRecordToCheckLogConverter checkLogConverter, [NotNull] IProtocolTypeConverter protocolTypeConverter)
        {
            this.checkLogConverter = checkLogConverter ?? throw new ArgumentNullException(nameof(checkLogConverter));
            this.protocolTypeConverter = protocolTypeConverter ?? throw new ArgumentNullException(nameof(protocolTypeConverter));
        }

        /// <summary>
        /// All three arguments are required, and a null one throws ArgumentNullException before any
        /// converter runs. Errors and Warnings are read once and feed both the counts and the logs:
        /// with 2 errors and 1 warning, Errors is 2, Warnings is 1, and Logs has three entries,
        /// errors first. A null array would make Length throw.
        /// </summary>
        public CheckProtocol Convert(LandaNexCheckDocument checkDocument, LandaNexCheckProtocol checkProtocol, IDC dc)
        {
            if (checkDocument == null)
                throw new ArgumentNullException(nameof(checkDocument));
            if (checkProtocol == null)
                throw new ArgumentNullException(nameof(checkProtocol));
            if(dc == null)
                throw new ArgumentNullException(nameof(dc));
            var errors = checkProtocol.Errors;
            var warnings = checkProtocol.Warnings;
            return new CheckProtocol
                {
                    Type = protocolTypeConverter.GetProtocolType(checkDocument, dc),
                    Errors = errors.Length,
                    Warnings = warnings.Length,
                    Logs = Convert(errors, "error").Concat(Convert(warnings, "warning")).ToList()
                };
        }

        /// <summary>
        /// Select is lazy; the ToList in the caller forces it, so the log converter runs once per
        /// record at that point.
        /// </summary>
        private System.Collections.Generic.IEnumerable<CheckLog> Convert(LandaNexCheckProtocolLogRecord[] checkProtocolLogRecords, string level)
        {
            return checkProtocolLogRecords.Select(x => checkLogConverter.Convert(x, level));
        }
    }
}
