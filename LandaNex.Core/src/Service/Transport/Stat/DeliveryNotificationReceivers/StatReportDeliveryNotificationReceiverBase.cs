/*
 * Receives statistics-report delivery notification packages. Each notification is attached to the
 * first listed parent document type whose document exists in the DC and has no notification yet.
 * Receive and IsActual share FindParentDocumentWithoutNotification, which uses
 * FindDeliveryNotification to look for an existing notification for each type. A notification is
 * stored only when such a parent is found. A received notification is then passed to a virtual
 * hook that subclasses may override to queue printing.
 */
using System;
using System.Linq;
using JetBrains.Annotations;
using KE.API.TransportObjects.TransportPackage;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.StatReport;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Infos;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.ExternApi;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Stat.DeliveryNotificationReceivers
{
    [Obsolete("This used by DC.API V1 mechanism. Only for StatReportTransactionsReceiving_Test")]
    public abstract class StatReportDeliveryNotificationReceiverBase : IExternApiPackageReceiver<IStatReportDC>
    {
        protected StatReportDeliveryNotificationReceiverBase(
            IStatReportDocumentReceiver documentReceiver,
            IStatReportDCManager dcManager,
            params Type[] parentDocumentTypes)
        {
            this.documentReceiver = documentReceiver;
            this.dcManager = dcManager;
            this.parentDocumentTypes = parentDocumentTypes;
        }

        /// <summary>
        /// A missing DC is an error rather than a skip, because the notification would have nothing
        /// to attach to.
        /// </summary>
        public IStatReportDC Receive(ExternPackage package, PackageInfo packageInfo, IAccount account)
        {
            var certificate = account.Certificate;

            var dc = dcManager.Find(packageInfo.DCId);
            if (dc == null)
                throw FormatDCNotFoundError(packageInfo);

            IDocument parentDocument = FindParentDocumentWithoutNotification(dc);

            if (parentDocument != null)
            {
                // The factory links the new notification to the parent found above and stamps it
                // with the package date and time.
                var deliveryNotificationDocument = documentReceiver.ReceiveDocument(dc, package,
                    "urn:document:statreport-receipt",
                    (documentContent, contentType) =>
                        new StatReportDeliveryNotificationDocument(dc, documentContent, parentDocument, packageInfo.PackageDateTime)
                    , certificate, true
                    );
                // The hook runs only when ReceiveDocument returns a document.
                if (deliveryNotificationDocument != null)
                    CreateTechnologicalDocumentPrintTaskFor(deliveryNotificationDocument);
            }

            return dc;
        }

        /// <summary>
        /// Returns false when no listed type has a document without a notification, including when
        /// no types were passed to the constructor.
        /// </summary>
        public bool IsActual(PackageInfo packageInfo)
        {
            IDC rosstatDC = dcManager.GetDC(packageInfo.DCId);
            var parentDocumentWithNotification = FindParentDocumentWithoutNotification((IStatReportDC)rosstatDC);
            return parentDocumentWithNotification != null;
        }

        protected virtual void CreateTechnologicalDocumentPrintTaskFor([JetBrains.Annotations.NotNull] IDocument document)
        {
        }

        [CanBeNull]
        private IDocument FindParentDocumentWithoutNotification(IStatReportDC dc)
        {
            IDocument result = null;
            // The result is captured inside the predicate and is kept only when some type matches,
            // so after the loop it holds the document of the matching type, or null.
            var matchedType = parentDocumentTypes.FirstOrDefault(type =>
            {
                result = dc.FindDocument(type);
                return result != null && FindDeliveryNotification(dc, type) == null;
            });
            // Example: with types [Positive, Negative], where the Positive document already has a
            // notification and the Negative one does not, the loop stops at Negative and returns
            // its document.
            return matchedType != null ? result : null;
        }

        [CanBeNull]
        private IDeliveryNotificationDocument FindDeliveryNotification([JetBrains.Annotations.NotNull] IStatReportDC dc, [JetBrains.Annotations.NotNull] Type parentDocumentType)
        {
            // Matches the parent's exact runtime type, so a notification on a subclass of
            // parentDocumentType does not count; the last such notification is returned.
            return dc.FindDeliveryNotifications().LastOrDefault(dn => dn.ParentDocument != null && dn.ParentDocument.GetType() == parentDocumentType);
        }

        private Exception FormatDCNotFoundError(PackageInfo packageInfo)
        {
            return new InvalidOperationException(
                string.Format("При получении пакета '{0}' соответствующий ДО Росстат (id='{1}') уже должен присутствовать в БД."
                , packageInfo.TransactionName
                , packageInfo.DCId));
        }

        private readonly IStatReportDCManager dcManager;
        private readonly IStatReportDocumentReceiver documentReceiver;
        private readonly Type[] parentDocumentTypes;
        public abstract string[] TransactionNames { get; }
    }
}
