/*
 * Copies a check protocol log record's message and source into the domain log record and rejects a
 * null input.
 */
using System;

using Kontur.LandaNex.Api.Client.V1.CheckTasks.POCOs;

namespace TelnoVik.GARLENOR.LandaNex.Core.CheckTasks.Models.Converters
{
    public class CheckProtocolLogRecordDTOToLandaNexCheckProtocolLogRecordConverter : ICheckProtocolLogRecordDTOToLandaNexCheckProtocolLogRecordConverter
    {
        public LandaNexCheckProtocolLogRecord Convert(CheckProtocolLogRecordDTO checkProtocolLogRecordDTO)
        {
            if (checkProtocolLogRecordDTO == null)
                throw new ArgumentNullException(nameof(checkProtocolLogRecordDTO));
            // Strings are copied as references without trimming or checks, so a null message
            // passes through despite the model's marking.
            return new LandaNexCheckProtocolLogRecord
            {
                Message = checkProtocolLogRecordDTO.Message,
                Source = checkProtocolLogRecordDTO.Source
            };
        }
    }
}
