/*
 * Checks signatures embedded in received document data. The signature service is chosen per
 * document. Only ContentToCheck is set, so the service receives signed content with no separate
 * signature. The result carries signer certificates, the unsigned content and any exception, and
 * ZipArchiveProvider reads the last two.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport.Modern.Signing.Services;
using TelnoVik.GARLENOR.LandaNex.Tools.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Tools
{
    public class SignatureChecker : ISignatureChecker
    {
        public SignatureChecker([NotNull] ISignatureServiceSelector signatureServiceSelector)
        {
            this.signatureServiceSelector = signatureServiceSelector ?? throw new ArgumentNullException("signatureServiceSelector");
        }

        public SignaturesCheckingResult Check(Models.LandaNexDocument landaNexDocument, IDataWithSize documentDataWithSignature)
        {
            if (landaNexDocument == null) throw new ArgumentNullException("landaNexDocument");
            if (documentDataWithSignature == null) throw new ArgumentNullException("documentDataWithSignature");

            var signatureService = signatureServiceSelector.SelectFor(landaNexDocument);

            var signaturesCheckingData = new SignaturesCheckingData
                {
                    ContentToCheck = documentDataWithSignature
                };

            return signatureService.CheckSignatures(signaturesCheckingData);
        }

        private readonly ISignatureServiceSelector signatureServiceSelector;
    }
}
