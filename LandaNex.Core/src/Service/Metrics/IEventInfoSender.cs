/*
 * Last step of the event builder chain: Send sends the assembled event.
 */
using System.Net.Http;
using Reporting.Api.Client;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Metrics
{
    public interface IEventInfoSender
    {
        void Send();
    }
}
