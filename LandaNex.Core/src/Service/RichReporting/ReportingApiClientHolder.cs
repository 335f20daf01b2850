/*
 * Caches one reporting API client and re-creates it when needed. GetClient lazily creates the
 * client under a lock with a double check. A stub from the factory expires after 30 seconds so
 * creation is retried; a real client never expires. Flush disposes the cached client so that the
 * next GetClient builds a new one.
 */
using System;
using KE.API.RichReporting;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.RichReporting
{
    public class ReportingApiClientHolder : IReportingApiClientHolder
    {
        public ReportingApiClientHolder([NotNull] IReportingApiClientFactory reportingApiClientFactory)
        {
            if (reportingApiClientFactory == null)
                throw new ArgumentNullException(nameof(reportingApiClientFactory));

            this.reportingApiClientFactory = reportingApiClientFactory;
        }

        public Reporting.Api.Client.IReportingApiClient GetClient()
        {
            // The first check runs without the lock for speed. The second check inside the lock
            // stops two threads from both calling Create.
            if (reportingApiClient == null || NeedToUpdateClient)
                lock (reportingApiClientFactory)
                {
                    if (reportingApiClient == null || NeedToUpdateClient)
                    {
                        reportingApiClient = reportingApiClientFactory.Create();
                        // For example, a stub created at time T is replaced on the first GetClient
                        // after T + 30 s. A real client stays until Flush.
                        if (reportingApiClient is ReportingApiClientStub)
                            clientExpirationDateTime = DateTime.Now + stubExpirationPeriod;
                        else
                            clientExpirationDateTime = DateTime.MaxValue;
                    }
                }

            return reportingApiClient;
        }

        public void Flush()
        {
            if (reportingApiClient != null)
                lock (reportingApiClientFactory)
                {
                    if (reportingApiClient != null)
                    {
                        // Dispose runs under the same lock as creation, so GetClient cannot build
                        // a new client in the middle of a flush.
                        reportingApiClient.Dispose();
                        reportingApiClient = null;
                    }
                }
        }

        /// <summary>
        /// Compared against local DateTime.Now. Before the first creation the field holds its
        /// default value, but the null check already forces creation.
        /// </summary>
        private bool NeedToUpdateClient => DateTime.Now > clientExpirationDateTime;

        private readonly IReportingApiClientFactory reportingApiClientFactory;
        private Reporting.Api.Client.IReportingApiClient reportingApiClient;
        private DateTime clientExpirationDateTime;
        private readonly TimeSpan stubExpirationPeriod = TimeSpan.FromSeconds(30);
    }
}
