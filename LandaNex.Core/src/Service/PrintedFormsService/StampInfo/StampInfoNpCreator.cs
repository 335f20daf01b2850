/*
 * Builds taxpayer stamp information for a document. The organization's certificate comes from the
 * document's own signature, the provider's certificate from the circulation's date confirmation
 * document, and the sign time from IStampSignDateTimeProvider. Nothing is produced until the
 * circulation has a date confirmation document.
 */
using System;
using JetBrains.Annotations;
using KE.API.FSprinterV3.TransportObjects;
using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.PrintedFormsService.StampInfo
{
    public class StampInfoNpCreator : IStampInfoNpCreator
    {
        public StampInfoNpCreator(
            [NotNull] IDCDateConfirmationDocumentFinder dateConfirmationDocumentFinder,
            [NotNull] IStampSignDateTimeProvider signDateTimeProvider)
        {
            this.dateConfirmationDocumentFinder = dateConfirmationDocumentFinder ?? throw new ArgumentNullException(nameof(dateConfirmationDocumentFinder));
            this.signDateTimeProvider = signDateTimeProvider ?? throw new ArgumentNullException(nameof(signDateTimeProvider));
        }

        public StampInfoNP Create(IDocument document)
        {
            if(document == null)
                throw new ArgumentNullException("document");
            var dc = document.DC;
            var dateConfirmationDocument = dateConfirmationDocumentFinder.Find(dc);
            // Without a date confirmation the whole stamp is dropped, even when the document
            // carries its own organization signature.
            if(dateConfirmationDocument == null)
                return null;
            // SignDateTime is the circulation's send time as given by the provider and can be null
            // when the circulation has not been sent.
            var result = new StampInfoNP
                {
                    Certificate = FindCertificate(document, Format4Constants.SignatureTypes.Organization),
                    ProviderCertificate = FindCertificate(dateConfirmationDocument, Format4Constants.SignatureTypes.Provider),
                    SignDateTime = signDateTimeProvider.GetOrDefault(dc),
                };
            return result;
        }

        private InputContent FindCertificate(IDocument document, SignatureTypeObsolete signatureType)
        {
            // The null-conditional call lets both a null document and a missing signature give a
            // null certificate.
            var cert = document?.FindSignatureCertificate(signatureType);
            return cert == null ? null : InputContent.FromBytes(cert.Serialize());
        }

        private readonly IDCDateConfirmationDocumentFinder dateConfirmationDocumentFinder;
        private readonly IStampSignDateTimeProvider signDateTimeProvider;
    }
}
