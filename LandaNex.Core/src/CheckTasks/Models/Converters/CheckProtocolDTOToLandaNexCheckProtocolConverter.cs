/*
 * Converts a check protocol transfer object into the domain protocol by mapping its warnings and
 * errors arrays element by element through the log record converter.
 */
using System;

using Kontur.LandaNex.Api.Client.V1.CheckTasks.POCOs;

namespace TelnoVik.GARLENOR.LandaNex.Core.CheckTasks.Models.Converters
{
    public class CheckProtocolDTOToLandaNexCheckProtocolConverter : ICheckProtocolDTOToLandaNexCheckProtocolConverter
    {
        public CheckProtocolDTOToLandaNexCheckProtocolConverter([NotNull] ICheckProtocolLogRecordDTOToLandaNexCheckProtocolLogRecordConverter checkProtocolLogRecordConverter)
        {
            this.checkProtocolLogRecordConverter = checkProtocolLogRecordConverter ?? throw new ArgumentNullException(nameof(checkProtocolLogRecordConverter));
        }

        public LandaNexCheckProtocol Convert(CheckProtocolDTO checkProtocolDTO)
        {
            if (checkProtocolDTO == null)
                throw new ArgumentNullException(nameof(checkProtocolDTO));
            // Array.ConvertAll keeps the order and length of each array. It throws
            // ArgumentNullException if either array is null, and the record converter throws for
            // any null element, so one bad record fails the whole protocol.
            return new LandaNexCheckProtocol
            {
                Warnings = Array.ConvertAll(checkProtocolDTO.Warnings, protocol => checkProtocolLogRecordConverter.Convert(protocol)),
                Errors = Array.ConvertAll(checkProtocolDTO.Errors, protocol => checkProtocolLogRecordConverter.Convert(protocol))
            };
        }

        private readonly ICheckProtocolLogRecordDTOToLandaNexCheckProtocolLogRecordConverter checkProtocolLogRecordConverter;
    }
}
