/*
 * Signs a document's content with the certificate chosen for its document circulation, checks the
 * new signature against that same content, and then records the certificate and the signature
 * through the managers. Both public Sign overloads take the same path: check the document, its DC
 * and the signature type, get the certificate, sign and verify in SignTrustworthy, then save
 * through the SaveSignature overload that matches the signature type. The four collaborators are
 * injected, checked for null and kept in read-only fields.
 */
using System;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport.Modern.Signing.Certificates;
using TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport.Modern.Signing.Services;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Tools.Data;
using ICertificate = TelnoVik.GARLENOR.LandaNex.Core.Data.ICertificate;
using Certificate = TelnoVik.GARLENOR.Cryptography.Certificate;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.PFR.Edok
{
    public class DocumentSigner : IDocumentSigner
    {
        /// <summary>
        /// Every dependency is required. A null one fails construction at once with an
        /// ArgumentNullException that names it, so later calls never meet an unset field.
        /// </summary>
        public DocumentSigner([NotNull] ISigningCertificateProviderSelector signingCertificateProviderSelector,
                              [NotNull] ISignatureServiceSelector signatureServiceSelector,
                              [NotNull] ICertificateManager certificateManager,
                              [NotNull] ISignaturesManager signaturesManager)
        {
            if (signingCertificateProviderSelector == null)
                throw new ArgumentNullException("signingCertificateProviderSelector");
            if (signatureServiceSelector == null)
                throw new ArgumentNullException("signatureServiceSelector");
            if (certificateManager == null)
                throw new ArgumentNullException("certificateManager");
            if (signaturesManager == null)
                throw new ArgumentNullException("signaturesManager");
            this.signingCertificateProviderSelector = signingCertificateProviderSelector;
            this.signatureServiceSelector = signatureServiceSelector;
            this.certificateManager = certificateManager;
            this.signaturesManager = signaturesManager;
        }

        /// <summary>
        /// This overload takes the older signature type. It returns the signature content produced
        /// in this call, and the save step does not change that value.
        /// </summary>
        public IDataWithSize Sign(IDocument document,
                                  SignatureTypeObsolete signatureType)
        {
            if (document == null)
                throw new ArgumentNullException("document");
            // The DC is checked before the signature type because the certificate lookup needs it.
            // A document bound to no DC fails with ArgumentException for parameter "DC", even when
            // signatureType is also null.
            if (document.DC == null)
                throw new ArgumentException(string.Format("Документ '{0}' с идентификатором '{1}' должен быть привязан к какому-либо ДО",
                                                          document.GetType().Name,
                                                          document.Id),
                                            "DC");
            if (signatureType == null)
                throw new ArgumentNullException("signatureType");
            // The provider is picked for the DC and then asked for the certificate of that same
            // DC. A failure here throws before anything is signed or saved.
            var signerCertificate = signingCertificateProviderSelector.SelectFor(document.DC).GetCryptographyCertificate(document.DC);
            var signatureForContent = SignTrustworthy(document, signerCertificate);
            // Saving happens only after signing and verification have succeeded, so a failed check
            // leaves nothing stored by this call.
            SaveSignature(document, signerCertificate, signatureType, signatureForContent);
            return signatureForContent;
        }

        /// <summary>
        /// Same steps as the overload above. Only the SaveSignature overload it reaches differs:
        /// that one stores the signature data object, not a byte array.
        /// </summary>
        public IDataWithSize Sign(IDocument document,
                                  LandaNexSignatureType signatureType)
        {
            if (document == null)
                throw new ArgumentNullException("document");
            if (document.DC == null)
                throw new ArgumentException(string.Format("Документ '{0}' с идентификатором '{1}' должен быть привязан к какому-либо ДО",
                                                          document.GetType().Name,
                                                          document.Id),
                                            "DC");
            if (signatureType == null)
                throw new ArgumentNullException("signatureType");
            var signerCertificate = signingCertificateProviderSelector.SelectFor(document.DC).GetCryptographyCertificate(document.DC);
            var signatureForContent = SignTrustworthy(document, signerCertificate);
            SaveSignature(document, signerCertificate, signatureType, signatureForContent);
            return signatureForContent;
        }

        /// <summary>
        /// The content is read once, and that one buffer is used both for signing and for the
        /// check, so the check covers exactly the signed bytes. The signature service is chosen for
        /// the document. An exception carried by the check result is rethrown unchanged. Otherwise
        /// only the Content of the sign result is returned.
        /// </summary>
        private IDataWithSize SignTrustworthy(IDocument document, Certificate signerCertificate)
        {
            var content = document.GetDocumentContent().GetData();
            var data = new SigningData
                {
                    ContentToSign = content,
                    SignerCertificate = signerCertificate
                };
            var signatureService = signatureServiceSelector.SelectFor(document);
            var result = signatureService.Sign(data);
            var checkResult = signatureService.CheckSignatures(SignaturesCheckingData.CreateFrom(content, result));
            if (checkResult.Exception != null)
                throw checkResult.Exception;
            return result.Content;
        }

        private void SaveSignature(IDocument document,
                                   Certificate signerCertificate,
                                   SignatureTypeObsolete signatureType,
                                   IDataWithSize contentWithSignature)
        {
            // The certificate is stored or found first, and the record this call returns is what
            // the signature entry refers to.
            var certificate = certificateManager.AddCertificateIfNotExists(signerCertificate, false);
            // The obsolete path needs the whole signature as a byte array, so the data is read
            // fully into memory here.
            signaturesManager.AddSignatureIfNotExists(document,
                                                      certificate,
                                                      signatureType,
                                                      contentWithSignature.ReadAllBytes());
        }

        private void SaveSignature(IDocument document,
                                   Certificate signerCertificate,
                                   LandaNexSignatureType signatureType,
                                   IDataWithSize contentWithSignature)
        {
            var certificate = certificateManager.AddCertificateIfNotExists(signerCertificate, false);
            signaturesManager.SaveSignatureOrGetExisting(document,
                                                         certificate,
                                                         signatureType,
                                                         contentWithSignature);
        }

        private readonly ISigningCertificateProviderSelector signingCertificateProviderSelector;
        private readonly ISignatureServiceSelector signatureServiceSelector;
        private readonly ICertificateManager certificateManager;
        private readonly ISignaturesManager signaturesManager;
    }
}
