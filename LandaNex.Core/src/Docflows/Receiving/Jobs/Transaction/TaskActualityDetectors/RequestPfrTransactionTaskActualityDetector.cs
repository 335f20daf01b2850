/*
 * Decides whether a request task for an IPFRReportDC transaction is actual. Only the BPI
 * send-error transaction is filtered; every other transaction name is always actual.
 */
using System;
using System.Linq;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Infos;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.Types;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.Transaction.TaskActualityDetectors
{
    internal class RequestPfrTransactionTaskActualityDetector : IRequestTransactionTaskActualityDetector<IPFRReportDC>
    {
        public RequestPfrTransactionTaskActualityDetector([NotNull] IDCManager dcManager)
        {
            if (dcManager == null) throw new ArgumentNullException("dcManager");
            this.dcManager = dcManager;
        }

        public bool IsActual(PackageInfo packageInfo)
        {
            if (packageInfo == null) throw new ArgumentNullException("packageInfo");

            var dc = dcManager.FindDC(packageInfo.DCId) as IPFRReportDC;
            // The circulation is looked up for every transaction, though the result matters only
            // for the send-error name.
            return packageInfo.TransactionName != TransactionType.PfrReport.BPI.SendError
                   || IsSendErrorActual(dc);
        }

        /// <summary>
        /// &amp;&amp; binds tighter than ||, so the result is true when the flow is missing or has
        /// none of the three document kinds; a single acknowledgement, protocol or send-error
        /// document makes a further send error not actual.
        /// </summary>
        private bool IsSendErrorActual(IPFRReportDC pfrReportDc)
        {
            // A flow that is not stored locally holds no documents yet, so the send error is actual.
            return pfrReportDc == null
                   || !pfrReportDc.FindDocuments<IPFRReportAcknowledgementDocument>().Any()
                   && !pfrReportDc.FindDocuments<IPFRReportProtocolDocument>().Any()
                   && !pfrReportDc.FindDocuments<IPFRSendErrorDocument>().Any();
        }

        private readonly IDCManager dcManager;
    }
}
