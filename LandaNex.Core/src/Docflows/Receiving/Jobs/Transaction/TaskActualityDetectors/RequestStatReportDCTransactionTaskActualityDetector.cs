/*
 * Decides whether a request task for an IStatReportDC transaction is actual. Transaction names
 * outside the receipt map pass at once; the three mapped receipt names pass only when the
 * circulation is stored as an IStatReportDC and the parent-document provider finds a document for
 * the receipt type the map yields.
 */
using System;
using System.Collections.Generic;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.StatReport;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Infos;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.Types;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Stat.Misc;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.Transaction.TaskActualityDetectors
{
    public class RequestStatReportDCTransactionTaskActualityDetector : IRequestTransactionTaskActualityDetector<IStatReportDC>
    {
        public RequestStatReportDCTransactionTaskActualityDetector(
            [NotNull] IDCManager dcManager,
            [NotNull] IStatReportDCParentDocumentWithoutNotificationProvider parentDocumentWithoutNotificationProvider)
        {
            if (dcManager == null) throw new ArgumentNullException("dcManager");
            if (parentDocumentWithoutNotificationProvider == null) throw new ArgumentNullException("parentDocumentWithoutNotificationProvider");
            this.dcManager = dcManager;
            this.parentDocumentWithoutNotificationProvider = parentDocumentWithoutNotificationProvider;
        }

        public bool IsActual(PackageInfo packageInfo)
        {
            if (packageInfo == null) throw new ArgumentNullException("packageInfo");

            // Unlike the Fns534 detectors, the circulation is fetched only for mapped receipt
            // names, since || skips the second call for any other name.
            return !ReceiptTransactionTypesMap.ContainsKey(packageInfo.TransactionName) || IsActualReceiptReceivingTask(packageInfo);
        }

        private bool IsActualReceiptReceivingTask(PackageInfo packageInfo)
        {
            var dc = dcManager.FindDC(packageInfo.DCId) as IStatReportDC;
            // For example, "urn:transaction:statreport-protocol-receipt" with a stored circulation
            // is actual only if Find, given TransactionType.StatReport.ProtocolReceipt, returns
            // non-null; a missing or differently typed circulation gives false.
            return dc != null && parentDocumentWithoutNotificationProvider.Find(dc, ReceiptTransactionTypesMap[packageInfo.TransactionName]) != null;
        }

        private readonly IDCManager dcManager;
        private readonly IStatReportDCParentDocumentWithoutNotificationProvider parentDocumentWithoutNotificationProvider;

        /// <summary>
        /// Keys must match incoming transaction names exactly; adding a key makes that name subject
        /// to the parent-document check.
        /// </summary>
        private readonly IDictionary<string, string> ReceiptTransactionTypesMap = new Dictionary<string, string>
            {
                { "urn:transaction:statreport-receipt-report-cu", TransactionType.StatReport.ReceiptReportCu },
                { "urn:transaction:statreport-protocol-receipt", TransactionType.StatReport.ProtocolReceipt },
                { "urn:transaction:statreport-protocol-v2-receipt", TransactionType.StatReport.ProtocolV2Receipt }
            };
    }
}
