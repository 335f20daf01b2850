/*
 * Builds the input for a signature check from the original content and a signing result, so a
 * signature just produced can be verified.
 */
using System;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Tools.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport.Modern.Signing.Services
{
    public class SignaturesCheckingData
    {
        public static SignaturesCheckingData CreateFrom([NotNull] IDataWithSize contentToSign, [NotNull] SigningResult signingResult)
        {
            if (contentToSign == null)
                throw new ArgumentNullException("contentToSign");
            if (signingResult == null)
                throw new ArgumentNullException("signingResult");
            switch (signingResult.Type)
            {
            // A detached signature is checked against the original content, which the signing
            // result does not contain.
            case SigningResultType.Signature:
                return new SignaturesCheckingData
                    {
                        ContentToCheck = contentToSign,
                        Signature = signingResult.Content
                    };
            // The result already holds content and signature together, so the original content is
            // not used and Signature stays null.
            case SigningResultType.ContentWithSignature:
                return new SignaturesCheckingData
                    {
                        ContentToCheck = signingResult.Content
                    };
            default:
                throw new ArgumentException(string.Format("Неподдерживаемый тип результата подписывания: '{0}'", signingResult.Type));
            }
        }

        [NotNull]
        public IDataWithSize ContentToCheck { get; set; }

        [CanBeNull]
        public IDataWithSize Signature { get; set; }
    }
}
