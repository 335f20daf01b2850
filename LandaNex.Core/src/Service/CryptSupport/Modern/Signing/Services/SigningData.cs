/*
 * Input for signing: the content to sign and the certificate used to sign it; the signature
 * services reject either being null.
 */
using JetBrains.Annotations;

using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.LandaNex.Tools.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport.Modern.Signing.Services
{
    public class SigningData
    {
        [NotNull]
        public IDataWithSize ContentToSign { get; set; }

        [NotNull]
        public Certificate SignerCertificate { get; set; }
    }
}
