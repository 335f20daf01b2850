/*
 * Loads a package through the load service. When the transaction has a generate-transaction link,
 * it also fetches the linked transaction and decodes that transaction's first document with the
 * certificate. The result is appended to the package as an unencrypted, uncompressed document with
 * a new random id. A failure to fetch the linked transaction is logged and the package is returned
 * without it. Failures after the fetch propagate.
 */
using System;
using System.Linq;
using KE.API.ExternApiService;
using KE.API.TransportObjects;
using KE.API.TransportObjects.TransportPackage;
using log4net;
using TelnoVik.GARLENOR.Cryptography;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.ExternApi
{
    public class ExternPackageLoader : IExternPackageLoader
    {
        public ExternPackageLoader(IExternApiLoadService apiLoadService, IExternApiDocflowService apiDocflowService, IExternDocumentContentRetriever documentContentRetriever)
        {
            this.apiLoadService = apiLoadService;
            this.apiDocflowService = apiDocflowService;
            this.documentContentRetriever = documentContentRetriever;
        }

        public ExternPackage LoadPackage(ExternDocFlowEnum docflowType, ExternTransaction transaction, Certificate certificate, Predicate<ExternDocument> documentFilter = null)
        {
            var package = apiLoadService.LoadPackage(docflowType, transaction, documentFilter);
            LoadGeneratedDeliveryNotification(package, transaction, certificate);
            return package;
        }

        private void LoadGeneratedDeliveryNotification(ExternPackage package, ExternTransaction transaction, Certificate certificate)
        {
            // Only the first generate link is followed; any further links are ignored.
            var generateLink = transaction.GetGenerateTransactionLinks().FirstOrDefault();
            if (generateLink == null)
                return;
            ExternTransaction deliveryNotificationTransaction;
            try
            {
                deliveryNotificationTransaction = apiDocflowService.GetDocflowTransaction(generateLink);
            }
            catch (Exception ex)
            {
                log.Error(ex);
                // Returning here leaves the package as loaded, without the extra document.
                return;
            }
            // First() throws InvalidOperationException when the linked transaction has no
            // documents.
            var deliveryNotificationDocument = deliveryNotificationTransaction.Documents.First();
            var documentContent = documentContentRetriever.GetContent(deliveryNotificationDocument.Content, certificate);
            var content = deliveryNotificationDocument.Content;
            // The id is new on each call, so two loads of the same transaction give the extra
            // document different ids. Compression and encryption are None because the content is
            // already decoded.
            var packageDocument = new ExternPackageDocument(
                Guid.NewGuid(), deliveryNotificationDocument.Type, deliveryNotificationDocument.Filename,
                content.ContentType, ExternCompressionEnum.None, ExternEncryptionEnum.None, documentContent,
                false, null);
            package.AddDocument(packageDocument);
        }

        private static readonly ILog log = LogManager.GetLogger("");

        private readonly IExternApiLoadService apiLoadService;
        private readonly IExternApiDocflowService apiDocflowService;
        private readonly IExternDocumentContentRetriever documentContentRetriever;
    }
}
