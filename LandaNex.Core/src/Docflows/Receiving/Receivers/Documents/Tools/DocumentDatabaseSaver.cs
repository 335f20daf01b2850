/*
 * Stores a received document in a DC. Save converts the document's media type into a ContentType
 * and wraps the Id, content and type in a document proxy. It then asks IDCManager to add the
 * proxy, passing a factory that calls the caller's createDocument with the content and that same
 * ContentType. The file name is applied afterwards, and only when one was supplied.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.ExternApi.Dictionaries;
using TelnoVik.GARLENOR.LandaNex.Tools.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Tools
{
    public class DocumentDatabaseSaver : IDocumentDatabaseSaver
    {
        public DocumentDatabaseSaver([NotNull] IMediaTypeToContentTypesConverter contentTypesConverter, [NotNull] IDCManager dcManager)
        {
            this.contentTypesConverter = contentTypesConverter ?? throw new ArgumentNullException("contentTypesConverter");
            this.dcManager = dcManager ?? throw new ArgumentNullException("dcManager");
        }

        public TDocument Save<TDocument>(IDC dc, Models.LandaNexDocument landaNexDocument, IDataWithSize documentContent, Func<IDocumentContent, ContentType, TDocument> createDocument)
            where TDocument : class, IDocument
        {
            if (landaNexDocument == null) throw new ArgumentNullException("landaNexDocument");
            if (documentContent == null) throw new ArgumentNullException("documentContent");
            if (dc == null) throw new ArgumentNullException("dc");
            if (createDocument == null) throw new ArgumentNullException("createDocument");

            var contentType = contentTypesConverter.GetContentType(landaNexDocument.ContentType);

            var documentProxy = DocumentProxyFactory.Create(
                landaNexDocument.Id,
                documentContent,
                contentType);

            // The lambda captures contentType, so the caller's factory receives exactly the type
            // used for the proxy; the document type built is whatever createDocument returns.
            var document = dcManager.AddDocument<TDocument>(
                documentProxy,
                content => createDocument.Invoke(content, contentType));

            // A null Filename skips SetFileName entirely.
            if (landaNexDocument.Filename != null)
                document.SetFileName(landaNexDocument.Filename);

            return document;
        }

        private readonly IMediaTypeToContentTypesConverter contentTypesConverter;
        private readonly IDCManager dcManager;
    }
}
