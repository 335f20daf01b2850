/*
 * Attaches signatures to documents and reads stored signature content through the NHibernate
 * service. Each saving path creates a SignatureContent under a fresh Guid, saves the Signature
 * that refers to it, and then saves the content info row. The get-or-add paths first look for a
 * signature of the same type on the document and return it if one exists. GetSignatureContent
 * rebuilds content from a stored SignatureContentInfo.
 */
using System;
using System.Linq;
using TelnoVik.GARLENOR.DocumentCirculationsDescription;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Tools.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NH;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Manager
{
    public class SignaturesManager : ISignaturesManager
    {
        public SignaturesManager(INHibernateService hibernateService)
        {
            this.hibernateService = hibernateService;
        }

        public ISignature AddSignatureIfNotExists(IDocument document, ICertificate certificate, SignatureTypeObsolete signatureType, byte[] signatureData)
        {
            // Maps the older type to the current one by its name, then follows the same path as
            // the overload below.
            SignatureType obsoleteSignatureType = SignatureTypes.GetSignatureType(signatureType.Name);
            return AddSignatureIfNotExists(document, certificate, obsoleteSignatureType, signatureData);
        }

        public ISignature AddSignatureIfNotExists(IDocument document, ICertificate certificate, SignatureType signatureType, byte[] signatureData)
        {
            // If a signature of this type exists, it is returned unchanged and the given
            // certificate and data are not stored.
            ISignature existingSignature = document.FindSignature(signatureType);
            if (existingSignature != null)
                return existingSignature;
            return AddSignature(document, certificate, signatureType, signatureData);
        }

        public ISignature AddSignature(IDocument document, ICertificate certificate, SignatureType signatureType, byte[] signatureData)
        {
            // Each call stores new content under a new Guid, so calling it twice for the same type
            // saves two signatures.
            IDocumentContent documentContent = new SignatureContent(Guid.NewGuid(), signatureData);
            var signature = new Signature(document, certificate, signatureType, documentContent);
            hibernateService.Save(signature);
            hibernateService.Save(documentContent.ToDocumentContentInfo());
            return signature;
        }

        public ISignature SaveSignatureOrGetExisting(IDocument document, ICertificate certificate, LandaNexSignatureType signatureType, IDataWithSize signatureData)
        {
            if (document == null)
                throw new ArgumentNullException("document");
            if (certificate == null)
                throw new ArgumentNullException("certificate");
            if (signatureType == null)
                throw new ArgumentNullException("signatureType");
            if (signatureData == null)
                throw new ArgumentNullException("signatureData");
            // Matches by Equals on the signature type across the document's signatures. All
            // arguments are checked before this lookup, even when an existing signature ends up
            // being returned.
            return document.Signatures.FirstOrDefault(x => x.SignatureType.Equals(signatureType)) ??
                   SaveSignature(document, certificate, signatureType, signatureData);
        }

        public ISignature SaveSignature(IDocument document, ICertificate certificate, LandaNexSignatureType signatureType, IDataWithSize signatureData)
        {
            if (document == null)
                throw new ArgumentNullException("document");
            if (certificate == null)
                throw new ArgumentNullException("certificate");
            if (signatureType == null)
                throw new ArgumentNullException("signatureType");
            if (signatureData == null)
                throw new ArgumentNullException("signatureData");
            var documentContent = new SignatureContent(Guid.NewGuid(), signatureData);
            var signature = new Signature(document, certificate, signatureType, documentContent);
            hibernateService.Save(signature);
            hibernateService.Save(documentContent.ToDocumentContentInfo());
            return signature;
        }

        public IDocumentContent GetSignatureContent(Guid signatureId)
        {
            // The id is the key of the content info row. When no row exists,
            // DocumentContentNotFoundException is thrown instead of returning null.
            var documentContentInfo = hibernateService.Find<SignatureContentInfo>(signatureId);
            if (documentContentInfo == null)
                throw new DocumentContentNotFoundException(signatureId);
            return new SignatureContent(documentContentInfo);
        }

        private readonly INHibernateService hibernateService;
    }
}
