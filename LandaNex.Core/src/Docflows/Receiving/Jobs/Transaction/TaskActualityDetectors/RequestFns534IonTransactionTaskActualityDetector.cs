/*
 * Decides whether a request task for an IFnsIonDC transaction is still worth running. Transaction
 * names absent from the receipt map are always actual; a mapped receipt name is actual only when
 * the circulation is stored locally and the parent-document provider finds a document for the
 * receipt type the map gives.
 */
using System;
using System.Collections.Generic;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.ION;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Infos;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.Types;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Tools.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.Transaction.TaskActualityDetectors
{
    [Obsolete("Используется только функтестах (опосредованно, как зависимость). Если понадобится использовать в боевом коде, нужно уточнить актуальность ReceiptTransactionTypesMap, сейчас там указаны только значения из dc.api v1")]
    public class RequestFns534IonTransactionTaskActualityDetector : IRequestTransactionTaskActualityDetector<IFnsIonDC>
    {
        /// <summary>
        /// Keys are incoming transaction names; values are the TransactionType receipt constants
        /// handed to the parent-document provider. Lookup is by exact, case-sensitive key.
        /// </summary>
        private readonly IDictionary<string, string> ReceiptTransactionTypesMap = new Dictionary<string, string>
            {
                { "urn:transaction:ion534-receipt-request-cu", TransactionType.Fns534Ion.ReceiptRequestCu },
                { "urn:transaction:ion534-receipt-date-confirmation-abonent", TransactionType.Fns534Ion.ReceiptDateConfirmationAbonent },
                { "urn:transaction:ion534-receipt-acceptance-result-abonent", TransactionType.Fns534Ion.ReceiptAcceptanceResultAbonent },
                { "urn:transaction:ion534-receipt-response-abonent", TransactionType.Fns534Ion.ReceiptResponseAbonent },
            };

        public RequestFns534IonTransactionTaskActualityDetector(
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

            // The lookup happens for every transaction, even one the map does not cover; a stored
            // circulation of another type becomes null through the as-cast.
            var dc = dcManager.FindDC(packageInfo.DCId) as IFnsIonDC;
            // For example, "urn:transaction:ion534-receipt-response-abonent" with no stored
            // circulation yields false, while "request" yields true without consulting the
            // provider; a null transaction name makes ContainsKey throw.
            return !ReceiptTransactionTypesMap.ContainsKey(packageInfo.TransactionName) ||
                   (dc != null && parentDocumentWithoutNotificationProvider.Find(dc, ReceiptTransactionTypesMap[packageInfo.TransactionName]) != null);
        }

        private readonly IDCManager dcManager;
        private readonly IFns534ParentDocumentWithoutNotificationProvider parentDocumentWithoutNotificationProvider;
    }
}
