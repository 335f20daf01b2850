/*
 * Gives ReportingApiClientStub's channels a no-op body: each method returns at once and keeps no
 * state, so any order of calls, even after Dispose, is harmless.
 */
using Reporting.Api.Client.Senders;
using Reporting.Api.Models.Reports;

namespace KE.API.RichReporting
{
    /// <summary>
    /// A channel of ReportingApiClientStub: drops what it is given.
    /// </summary>
    public class ChannelStub<TReport> : IChannel<TReport>
        where TReport : class, IReport
    {
        public void Send(TReport report, ReportDeliveryType deliveryType)
        {
        }

        /// <summary>
        /// A null or empty array is accepted, since nothing reads it.
        /// </summary>
        public void SendBatch(TReport[] reports, ReportDeliveryType deliveryType)
        {
        }

        public void Flush()
        {
        }

        public void Dispose()
        {
        }
    }
}
