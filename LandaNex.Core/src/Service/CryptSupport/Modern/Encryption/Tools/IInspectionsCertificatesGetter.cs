/*
 * Returns certificates for a circulation; unlike IEncryptionCertificatesGetter, it carries no null
 * annotations.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport.Modern.Encryption.Tools
{
    using TelnoVik.GARLENOR.LandaNex.Core.Data;

    public interface IInspectionsCertificatesGetter
    {
        ICertificate[] GetFor(IDC dc);
    }
}
