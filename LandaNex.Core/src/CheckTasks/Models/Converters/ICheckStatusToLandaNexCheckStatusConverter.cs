/*
 * Contract mapping the API client CheckStatus onto the internal LandaNexCheckStatus enum.
 */
using Kontur.LandaNex.Api.Client.V1.CheckTasks.POCOs;


namespace TelnoVik.GARLENOR.LandaNex.Core.CheckTasks.Models.Converters
{
    public interface ICheckStatusToLandaNexCheckStatusConverter
    {
        LandaNexCheckStatus Convert(CheckStatus checkStatus);
    }
}
