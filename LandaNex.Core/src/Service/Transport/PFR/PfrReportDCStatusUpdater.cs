/*
 * Sets the status of a pension fund report filing, either from the reply documents attached to it
 * or from the result of a preliminary check. The document path hands protocol documents to the
 * status resolver and picks the other statuses directly. The check path maps the result through
 * ConvertCheckStatus. Both paths write through the report manager.
 */
using System;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.PFR;
using TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.PFR
{
    /// <summary>
    /// The checks run in priority order, protocol, then send error, then acknowledgement, and the
    /// first match decides the status. For example, a filing that has both an acknowledgement and a
    /// protocol is resolved from the protocol.
    /// </summary>
    public class PfrReportDCStatusUpdater : IDCStatusUpdater<IPFRReportDC>
    {
        /// <summary>
        /// Both dependencies are required and a null one throws ArgumentNullException, so the
        /// fields are never null after construction.
        /// </summary>
        public PfrReportDCStatusUpdater(
            [NotNull] IPFRReportManager pfrReportManager,
            [NotNull] IPfrDCStatusResolver pfrDcStatusResolver)
        {
            this.pfrReportManager = pfrReportManager ?? throw new ArgumentNullException(nameof(pfrReportManager));
            this.pfrDcStatusResolver = pfrDcStatusResolver ?? throw new ArgumentNullException(nameof(pfrDcStatusResolver));
        }

        /// <summary>
        /// Each branch returns right after SetStatus, so one call sets exactly one status.
        /// </summary>
        public void UpdateDCStatus(IPFRReportDC dc)
        {
            var protocolDocuments = dc.FindDocuments<IPFRReportProtocolDocument>();
            if (protocolDocuments.Count > 0)
            {
                // The resolver receives every protocol document found, not only the first, and
                // decides the status from them.
                pfrReportManager.SetStatus(dc, pfrDcStatusResolver.GetStatus(protocolDocuments));
                return;
            }

            var sendErrorDocuments = dc.FindDocuments<PFRSendErrorDocument>();
            if (sendErrorDocuments.Count > 0)
            {
                pfrReportManager.SetStatus(dc, PFRReportDCStatus.SendError);
                return;
            }

            var receivedAcknowledgementDocuments = dc.FindDocuments<PFRReportAcknowledgementDocument>();
            if (receivedAcknowledgementDocuments.Count > 0)
            {
                pfrReportManager.SetStatus(dc, PFRReportDCStatus.Received);
                return;
            }

            // If none of these documents are present, the filing is taken to be sent but not yet
            // answered.
            pfrReportManager.SetStatus(dc, PFRReportDCStatus.Send);
        }

        /// <summary>
        /// No documents are inspected here. The status comes only from the check result.
        /// </summary>
        public void UpdateDCStatus(IPFRReportDC dc, LandaNexCheckResult result)
        {
            // The conversion runs before SetStatus, so an unknown check result throws and leaves
            // the filing's status unchanged.
            pfrReportManager.SetStatus(dc, ConvertCheckStatus(result));
        }

        private static PFRReportDCStatus ConvertCheckStatus(LandaNexCheckResult checkResult)
        {
            switch (checkResult)
            {
                case LandaNexCheckResult.Error:
                    return PFRReportDCStatus.CheckedErrors;
                case LandaNexCheckResult.Warning:
                    return PFRReportDCStatus.CheckedWarnings;
                case LandaNexCheckResult.OK:
                    return PFRReportDCStatus.CheckedOK;
                // Error, Warning and OK are the only mapped results. Any other value throws
                // ApplicationException.
                default:
                    throw new ApplicationException("Неизвестное значение CheckResult");
            }
        }

        private readonly IPFRReportManager pfrReportManager;

        private readonly IPfrDCStatusResolver pfrDcStatusResolver;
    }
}
