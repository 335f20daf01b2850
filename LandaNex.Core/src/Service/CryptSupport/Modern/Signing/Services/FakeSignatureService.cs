/*
 * The type detector picks this placeholder service for unknown and error document types. Signing
 * always throws, while checking returns the content unchanged with no certificates and no
 * exception, so such documents pass without verification.
 */
using System;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport.Modern.Signing.Services
{
    public class FakeSignatureService : ISignatureService
    {
        public SigningResult Sign(SigningData data)
        {
            throw new ApplicationException("Не смогли корректно определить севрис для подписания");
        }

        public SignaturesCheckingResult CheckSignatures(SignaturesCheckingData data)
        {
            if (data == null)
                throw new ArgumentNullException("data");
            return new SignaturesCheckingResult
                {
                    ContentWithoutSignature = data.ContentToCheck
                };
        }
    }
}
