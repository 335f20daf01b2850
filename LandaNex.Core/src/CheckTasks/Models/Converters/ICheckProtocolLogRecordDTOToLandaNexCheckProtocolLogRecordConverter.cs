/*
 * Contract mapping one API client CheckProtocolLogRecordDTO to the internal
 * LandaNexCheckProtocolLogRecord. The argument and the result are annotated as never null.
 */
using JetBrains.Annotations;

using Kontur.LandaNex.Api.Client.V1.CheckTasks.POCOs;


namespace TelnoVik.GARLENOR.LandaNex.Core.CheckTasks.Models.Converters
{
    public interface ICheckProtocolLogRecordDTOToLandaNexCheckProtocolLogRecordConverter
    {
        [NotNull]
        LandaNexCheckProtocolLogRecord Convert([NotNull] CheckProtocolLogRecordDTO checkProtocolLogRecordDTO);
    }
}
