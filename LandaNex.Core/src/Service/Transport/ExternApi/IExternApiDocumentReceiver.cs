/*
 * Turns a document inside a received ExternPackage into a typed document for a docflow container
 * of type TDC. It uses a CreateDocument factory from the caller and an optional certificate.
 * Signatures are imported unless importSignatures is false. The document is chosen either by a
 * document type string or by passing an ExternPackageDocument directly. All three typed methods
 * may return null.
 */
using JetBrains.Annotations;

using KE.API.TransportObjects.TransportPackage;

using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using Certificate = TelnoVik.GARLENOR.Cryptography.Certificate;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.ExternApi
{
    public interface IExternApiDocumentReceiver<TDC>
        where TDC : IDC
    {
        [CanBeNull]
        TDocument ReceiveDocument<TDocument>([NotNull] TDC dc, [NotNull] ExternPackage package, string documentType, [NotNull] CreateDocument<TDocument> createDocument, Certificate certificate, bool importSignatures = true)
            where TDocument : Document;

        [CanBeNull]
        TDocument ReceiveDocumentIfExists<TDocument>([NotNull] TDC dc, [NotNull] ExternPackage package, string documentType, [NotNull] CreateDocument<TDocument> createDocument, Certificate certificate, bool importSignatures = true)
            where TDocument : Document;

        [CanBeNull]
        TDocument ReceiveDocument<TDocument>([NotNull] TDC dc, [NotNull] ExternPackage package, [NotNull] ExternPackageDocument packageDocument, [NotNull] CreateDocument<TDocument> createDocument, Certificate certificate, bool importSignatures = true)
            where TDocument : Document;

        /// <summary>
        /// Returns a document proxy with its content type instead of a typed document, so it needs
        /// neither a container nor a factory; the certificate defaults to null.
        /// </summary>
        IDocumentProxyWithContentType ReceiveDocumentProxy(ExternPackage package, string documentType, [CanBeNull] Certificate certificate = null);

        /// <summary>
        /// Imports the package's signatures onto an existing document without creating one.
        /// </summary>
        void ImportSignatures([NotNull] ExternPackage package, [NotNull] IDocument document);
    }
}
