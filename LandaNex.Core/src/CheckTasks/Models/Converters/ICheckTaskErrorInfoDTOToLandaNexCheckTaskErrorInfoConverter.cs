/*
 * Contract mapping an API client CheckTaskErrorInfoDTO to the internal LandaNexCheckTaskErrorInfo,
 * with argument and result annotated not null.
 */
using JetBrains.Annotations;

using Kontur.LandaNex.Api.Client.V1.CheckTasks.POCOs;


namespace TelnoVik.GARLENOR.LandaNex.Core.CheckTasks.Models.Converters
{
    public interface ICheckTaskErrorInfoDTOToLandaNexCheckTaskErrorInfoConverter
    {
        [NotNull]
        LandaNexCheckTaskErrorInfo Convert([NotNull] CheckTaskErrorInfoDTO checkTaskErrorInfoDto);
    }
}
