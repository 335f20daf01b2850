/*
 * Sends error and event reports to rich reporting on a best-effort basis. Each report is built
 * first and then sent through the queued channel of the holder's client. Any exception from
 * getting the client or from sending is logged rather than rethrown. A stub client is used when
 * the holder itself fails.
 */
using System;
using KE.API.RichReporting;
using Reporting.Api.Client;
using Reporting.Api.Client.Senders;
using Reporting.Api.Models.Info;
using Reporting.Api.Models.Reports;
using log4net;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.RichReporting
{
    public class ReportingClient : IReportingClient
    {
        private static readonly ILog logger = LogManager.GetLogger("RichReportingClient");

        public ReportingClient([NotNull] IReportingApiClientHolder reportingApiClientHolder)
        {
            if (reportingApiClientHolder == null)
                throw new ArgumentNullException(nameof(reportingApiClientHolder));

            this.reportingApiClientHolder = reportingApiClientHolder;
        }

        public void TrySendError(Exception exception)
        {
            // The report is built outside TrySend, so an exception thrown while creating it is not
            // caught here.
            var errorReport = ErrorReport.Create(exception);
            TrySend(
                client => client.ErrorsChannel.Send(errorReport, ReportDeliveryType.Queued),
                ex => logger.Warn("Error while trying to send error to rich reporting", ex));
        }

        public void TrySendEvent(EventInfo eventInfo)
        {
            var eventReport = EventReport.Create(eventInfo);
            // A failed event send is logged at Error level, while a failed error send is logged at
            // Warn.
            TrySend(
                client => client.EventsChannel.Send(eventReport, ReportDeliveryType.Queued),
                ex => logger.Error("Error while trying to send event to rich reporting", ex));
        }

        /// <summary>
        /// Runs the send and routes any exception to the caller-supplied log action, so callers of
        /// TrySendError and TrySendEvent never see send failures.
        /// </summary>
        private void TrySend(Action<IReportingApiClient> send, Action<Exception> log)
        {
            try
            {
                send(GetClient());
            }
            catch (Exception ex)
            {
                log(ex);
            }
        }

        /// <summary>
        /// If the holder throws, a fresh stub is returned, so the send still runs against the stub
        /// instead of failing.
        /// </summary>
        private IReportingApiClient GetClient()
        {
            try
            {
                return reportingApiClientHolder.GetClient();
            }
            catch (Exception ex)
            {
                logger.Warn("Error while getting reporting client", ex);
                return new ReportingApiClientStub();
            }
        }

        private readonly IReportingApiClientHolder reportingApiClientHolder;
    }
}
