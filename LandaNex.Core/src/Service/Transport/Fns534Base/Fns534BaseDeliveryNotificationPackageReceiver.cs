/*
 * Receives delivery-notification packages for Fns534 document circulations and attaches each
 * notification to a parent document that does not have one yet. The constructor fixes an ordered
 * list of allowed parent document types. IsActual and ReceiveTransaction both search that list
 * through FindParentDocumentWithoutNotification, which asks the DC for a document of each type and
 * asks the document provider for an existing notification on it. A package is actual only while
 * such a parent remains, and receiving it creates a DeliveryNotificationDocument linked to that
 * parent.
 */
using System;
using System.Linq;
using JetBrains.Annotations;
using KE.API.TransportObjects.TransportPackage;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Base;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Infos;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Fns534Base
{
    public abstract class Fns534BaseDeliveryNotificationPackageReceiver<TDC> : Fns534PackageReceiverBase<TDC> where TDC : class, IFns534DC
    {
        protected Fns534BaseDeliveryNotificationPackageReceiver([NotNull] IDCManager dcManager, [NotNull] IFns534DocumentReceiver documentReceiver,
            [NotNull] IFns534DCDocumentProvider documentProvider, params Type[] parentDocumentTypes)
            : base(dcManager, documentReceiver)
        {
            this.documentProvider = documentProvider ?? throw new ArgumentNullException(nameof(documentProvider));
            var documentForParseType = typeof(Document);
            // A call with no types gives an empty params array and is rejected here, because with
            // no types no parent could ever be found.
            if (!parentDocumentTypes.Any())
                throw new ArgumentException("Должен быть указан хотя бы один тип родительского документа", "parentDocumentTypes");
            // Each type must be Document or derive from it; one type such as string fails
            // IsAssignableFrom and the whole list is rejected.
            if (!parentDocumentTypes.All(documentForParseType.IsAssignableFrom))
                throw new ArgumentException("Типы документов должны быть наследниками " + documentForParseType, "parentDocumentTypes");
            this.parentDocumentTypes = parentDocumentTypes;
        }

        public override bool IsActual(PackageInfo packageInfo)
        {
            var fns534DC = DCManager.GetDC(packageInfo.DCId);
            var parentDocumentWithNotification = FindParentDocumentWithoutNotification((IFns534DC)fns534DC);
            return parentDocumentWithNotification != null;
        }

        /// <summary>
        /// The extra document-type argument makes this an overload, not an override, of the base's
        /// abstract ReceiveTransaction, so a subclass has to call it itself. When no parent lacks a
        /// notification, nothing is received and dc is returned unchanged.
        /// </summary>
        protected TDC ReceiveTransaction(ExternPackage package, PackageInfo packageInfo, TDC dc, string deliveryNotificationDocumentType, IAccount account)
        {
            if (dc == null)
                throw FormatDCNotFoundError(packageInfo);

            var document = FindParentDocumentWithoutNotification(dc);

            if (document != null)
            {
                documentReceiver.ReceiveDocumentIfExists(dc, package, 
                    deliveryNotificationDocumentType,
                    (documentContent, contentType) =>
                        new DeliveryNotificationDocument(dc, documentContent, document, packageInfo.PackageDateTime)
                    , account.Certificate, true
                    );
            }

            return dc;
        }

        [CanBeNull]
        private IDocument FindParentDocumentWithoutNotification(IFns534DC dc)
        {
            IDocument result = null;
            // As in the statistics-report base, only the matching type's document is returned.
            // Otherwise the result is null.
            var documentType = parentDocumentTypes.FirstOrDefault(type => dc.FindDocument(type) != null && documentProvider.FindDeliveryNotificationDocument(dc, type) == null);
            if (documentType != null)
                result = dc.FindDocument(documentType);
            return result;
        }

        private readonly IFns534DCDocumentProvider documentProvider;
        private readonly Type[] parentDocumentTypes;
    }
}
