/*
 * Finds the document in an FNS 534 circulation that a receipt transaction acknowledges and that
 * has no delivery notification yet. A report receipt goes straight to the circulation's report.
 * For any other type, the first injected provider that knows the transaction type supplies
 * candidate document types, which are searched in order. The result is null when no candidate
 * lacking a notification exists.
 */
using System;
using System.Linq;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Base;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.Types;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Tools.Fns534.ParentDocumentTypesProvider;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Tools.Fns534
{
    public class Fns534ParentDocumentWithoutNotificationProvider : IFns534ParentDocumentWithoutNotificationProvider
    {
        public Fns534ParentDocumentWithoutNotificationProvider(
            [NotNull] IFns534DCDocumentProvider documentProvider,
            [NotNull] ITransactionTypeToParentDocumentTypesProvider[] parentDocumentTypesProviders)
        {
            this.documentProvider = documentProvider ?? throw new ArgumentNullException(nameof(documentProvider));
            this.parentDocumentTypesProviders = parentDocumentTypesProviders ?? throw new ArgumentNullException(nameof(parentDocumentTypesProviders));
        }

        public IDocument Find(IFns534DC dc, string transactionType)
        {
            if (dc == null)
                throw new ArgumentNullException(nameof(dc));
            if (transactionType == null)
                throw new ArgumentNullException(nameof(transactionType));

            // The circulation must also implement IFnsReportDC, or the cast throws. The report is
            // returned without checking whether it already has a notification.
            if (transactionType == TransactionType.Fns534Report.ReceiptReportCu)
            {
                return ((IFnsReportDC)dc).GetReport();
            }

            // Provider order matters: the first non-null type array wins, and because the query is
            // lazy, later providers are not asked.
            var documentTypes = parentDocumentTypesProviders
                .Select(provider => provider.Find(transactionType))
                .FirstOrDefault(x => x != null);

            // A transaction type that no provider maps is rejected rather than returned as null.
            if (documentTypes == null)
                throw new ArgumentException($"Транзакция '" + transactionType + "' не является транзакцией с извещением о получении", nameof(transactionType));

            // Candidate types are tried in array order and the first document found is returned,
            // so for the acceptance-result receipt a positive result document is preferred over a
            // negative one.
            var parentDocument = documentTypes
                .Select(type => documentProvider.FindDocumentWithNoDeliveryNotification(dc, type))
                .FirstOrDefault(document => document != null);

            return parentDocument;
        }

        private readonly IFns534DCDocumentProvider documentProvider;
        private readonly ITransactionTypeToParentDocumentTypesProvider[] parentDocumentTypesProviders;
    }
}
