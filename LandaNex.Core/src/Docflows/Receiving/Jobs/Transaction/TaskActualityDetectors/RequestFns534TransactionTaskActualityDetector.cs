/*
 * Decides whether a request task for an IFns534ReportDC transaction is still actual, using the
 * same rule as the ION detector but its own receipt map. Non-receipt transaction names always
 * pass; each of the four mapped receipt names passes only when the circulation is stored as an
 * IFns534ReportDC and the parent-document provider finds a document for the mapped receipt type.
 */
using System;
using System.Collections.Generic;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Infos;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.Types;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Tools.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.Transaction.TaskActualityDetectors
{
    public class RequestFns534TransactionTaskActualityDetector : IRequestTransactionTaskActualityDetector<IFns534ReportDC>
    {
        public RequestFns534TransactionTaskActualityDetector(
            [NotNull] IDCManager dcManager,
            [NotNull] IFns534ParentDocumentWithoutNotificationProvider parentDocumentWithoutNotificationProvider)
        {
            if (dcManager == null) throw new ArgumentNullException("dcManager");
            if (parentDocumentWithoutNotificationProvider == null) throw new ArgumentNullException("parentDocumentWithoutNotificationProvider");
            this.dcManager = dcManager;
            this.parentDocumentWithoutNotificationProvider = parentDocumentWithoutNotificationProvider;
        }

        public bool IsActual(PackageInfo packageInfo)
        {
            if (packageInfo == null) throw new ArgumentNullException("packageInfo");

            // Looked up before the map check, so the database is queried even for transactions
            // that pass unconditionally; a circulation of another type reads as null.
            var dc = dcManager.FindDC(packageInfo.DCId) as IFns534ReportDC;
            // For example, "urn:transaction:report534-report" is not a key and returns true, while
            // "urn:transaction:report534-receipt-report-cu" returns false when the provider finds
            // nothing for the circulation.
            return !ReceiptTransactionTypesMap.ContainsKey(packageInfo.TransactionName) ||
                   (dc != null && parentDocumentWithoutNotificationProvider.Find(dc, ReceiptTransactionTypesMap[packageInfo.TransactionName]) != null);
        }

        private readonly IDCManager dcManager;
        private readonly IFns534ParentDocumentWithoutNotificationProvider parentDocumentWithoutNotificationProvider;

        private readonly IDictionary<string, string> ReceiptTransactionTypesMap = new Dictionary<string, string>
            {
                { "urn:transaction:report534-receipt-report-cu", TransactionType.Fns534Report.ReceiptReportCu },
                { "urn:transaction:report534-receipt-date-confirmation-abonent", TransactionType.Fns534Report.ReceiptDateConfirmationAbonent },
                { "urn:transaction:report534-receipt-acceptance-result-abonent", TransactionType.Fns534Report.ReceiptAcceptanceResultAbonent },
                { "urn:transaction:report534-receipt-processing-result-abonent", TransactionType.Fns534Report.ReceiptProcessingResultAbonent }
            };
    }
}
