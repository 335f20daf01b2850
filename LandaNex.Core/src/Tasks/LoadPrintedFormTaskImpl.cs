/*
 * Completes a printed-form order once printing has a result. A print error is rethrown; otherwise
 * the content is downloaded through the drive client of the order's account and its MIME type is
 * mapped to a content type. The order is then marked Loaded, the form is attached with status Done
 * to the order's parent document, and the DC's read state is changed. The constructor requires all
 * four collaborators.
 */
using System;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Service.PrintedFormsService;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Drive;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.ExternApi.Dictionaries;
using TelnoVik.GARLENOR.LandaNex.Tools.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks
{
    public class LoadPrintedFormTaskImpl : ILoadPrintedFormTaskImpl
    {
        public LoadPrintedFormTaskImpl([NotNull] IDriveClientProvider driveClientProvider, [NotNull] IMediaTypeToContentTypesConverter contentTypesConverter, [NotNull] IPrintedFormOrderManager orderManager, [NotNull] IDCManager dcManager)
        {
            if (driveClientProvider == null)
                throw new ArgumentNullException(nameof(driveClientProvider));
            if (contentTypesConverter == null)
                throw new ArgumentNullException(nameof(contentTypesConverter));
            if (orderManager == null)
                throw new ArgumentNullException(nameof(orderManager));
            if (dcManager == null)
                throw new ArgumentNullException(nameof(dcManager));
            
            this.driveClientProvider = driveClientProvider;
            this.contentTypesConverter = contentTypesConverter;
            this.orderManager = orderManager;
            this.dcManager = dcManager;
            }

        public void Execute(PrintedFormOrder order, PrintResult printResult)
        {
            if (order == null)
                throw new ArgumentNullException(nameof(order));
            if (printResult == null)
                throw new ArgumentNullException(nameof(printResult));
            // A failed print is rethrown before any download or status change, so the order keeps
            // its previous status.
            if (printResult.Exception != null)
                throw printResult.Exception;
            // Download and content-type mapping come before any state change, so a failure in
            // either leaves the order and the DC untouched.
            var printedFormData = DownloadContent(order.Account, printResult.ContentUri);
            var contentType = GetContentType(printResult.ContentMimeType);
            var dc = order.DC;
            // The parent document is looked up by the order's ParentDocumentId before the status
            // changes.
            var document = dc.GetDocument(order.ParentDocumentId);
            // The status is set to Loaded before the document is added, so a failure while adding
            // can leave a Loaded order without its form.
            orderManager.SetStatus(order.Id, PrintStatus.Loaded);
            dcManager.AddPrintedFormDocument(dc, document, printedFormData, contentType, PrintFormStatus.Done);
            dcManager.ChangeReadState(false, dc);
        }

        private IDataWithSize DownloadContent(IAccount account, string contentUri)
        {
            // Each call asks the provider for a client for the given account, so downloads use
            // that account's drive client.
            return driveClientProvider.GetFor(account).Download(contentUri);
        }

        private ContentType GetContentType(string contentMimeType)
        {
            return contentTypesConverter.GetContentType(contentMimeType);
        }

        private readonly IDriveClientProvider driveClientProvider;
        private readonly IMediaTypeToContentTypesConverter contentTypesConverter;
        private readonly IPrintedFormOrderManager orderManager;
        private readonly IDCManager dcManager;
    }
}
