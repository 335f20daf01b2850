/*
 * Send-rate gate: asks whether count items may go, then records those sent.
 */
namespace Reporting.Api.Models.ClientModels
{
    public interface IThrottler
    {
        bool CanSend(int count);
        void WasSent(int count);
    }
}
