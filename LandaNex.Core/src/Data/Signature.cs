/*
 * Represents a signature on a document: its Id is the signature content's Id, it records the
 * certificate and the signature type name, and it reads its bytes through a content accessor. Both
 * public constructors attach the signature to its document through Document.AddSignature as their
 * final step, once document, id and accessor are set. That method checks that the signature points
 * back at that same document. The stored type name is turned into a typed value on every read,
 * either by TypeEnum parsing or through the SignatureTypes lookup.
 */
using System;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.DocumentCirculationsDescription;
using TelnoVik.GARLENOR.LandaNex.Core.Tool.ContentAccessors;
using TelnoVik.GARLENOR.LandaNex.Tools.Data;
using TelnoVik.GARLENOR.LandaNex.Tools.Enumerations;
using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data
{
    public class Signature : ISignature
    {
        private readonly Guid id;

        [CanBeNull]
        private IContentAccessor<Guid, IDocumentContent> contentAccessor;
        private readonly IDocument document;
        private readonly ICertificate certificate;
        /// <summary>
        /// One string is used for both type representations, and each read of SignatureType or
        /// SignatureTypeObsolete converts it again.
        /// </summary>
        private readonly string signatureTypeName;

        public Signature([NotNull] IDocument document, [NotNull] ICertificate certificate, [NotNull] LandaNexSignatureType signatureType, [NotNull] IDocumentContent signatureContent)
        {
            if (document == null)
                throw new ArgumentNullException("document");
            if (certificate == null)
                throw new ArgumentNullException("certificate");
            if (signatureType == null)
                throw new ArgumentNullException("signatureType");
            if (signatureContent == null)
                throw new ArgumentNullException("signatureContent");

            // The signature takes its identity from its content, so the signature and its stored
            // content share one Guid.
            id = signatureContent.Id;
            signatureTypeName = signatureType.Value;
            ContentAccessor = ContentAccessorsFactory.CreateSignatureContentAccessor(id, signatureContent);
            this.certificate = certificate;
            this.document = document;
            // Runs last so that Document.AddSignature sees a signature whose Document is already
            // this document.
            document.AddSignature(this);
        }

        /// <summary>
        /// Only signatureType is checked here; document and signatureContent must not be null
        /// either. It stores SignatureType.Name in the same field that the other constructor fills
        /// from LandaNexSignatureType.Value.
        /// </summary>
        public Signature(IDocument document, ICertificate certificate, [NotNull] SignatureType signatureType, IDocumentContent signatureContent)
        {
            if (signatureType == null)
                throw new ArgumentNullException("signatureType");
            this.document = document;
            this.certificate = certificate;
            signatureTypeName = signatureType.Name;
            id = signatureContent.Id;
            ContentAccessor = ContentAccessorsFactory.CreateSignatureContentAccessor(id, signatureContent);
            document.AddSignature(this);
        }

        [OnlyForNHibernate]
        private Signature()
        {
        }

    
        public Guid Id => id;

        /// <summary>
        /// Each access calls the accessor's Get again; ContentData returns the data wrapper, while
        /// Content returns the raw bytes.
        /// </summary>
        public IDataWithSize ContentData => ContentAccessor.Get().GetData();

        public IDocument Document => document;
        public ICertificate Certificate => certificate;
        public LandaNexSignatureType SignatureType => TypeEnum<LandaNexSignatureType>.Parse(signatureTypeName);

        public byte[] Content => ContentAccessor.Get().GetContent();

        public SignatureType SignatureTypeObsolete => SignatureTypes.GetSignatureType(signatureTypeName);

        /// <summary>
        /// When no accessor is set, one is created from the Id with no preloaded content and then
        /// cached.
        /// </summary>
        [NotNull]
        private IContentAccessor<Guid, IDocumentContent> ContentAccessor
        {
            get { return contentAccessor ?? (contentAccessor = ContentAccessorsFactory.CreateSignatureContentAccessor(id, null)); }
            set { contentAccessor = value; }
        }
    }
}
