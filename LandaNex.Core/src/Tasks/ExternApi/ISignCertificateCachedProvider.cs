/*
 * Returns the Certificate for an account and DC. The alias binds Certificate to the cryptography
 * library's type.
 */
using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using Certificate = TelnoVik.GARLENOR.Cryptography.Certificate;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.ExternApi
{
    public interface ISignCertificateCachedProvider
    {
        Certificate GetCertificate(IAccount account, IDC dc);
    }
}
