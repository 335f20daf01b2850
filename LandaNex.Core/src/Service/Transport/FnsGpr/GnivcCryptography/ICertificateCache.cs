/*
 * Stores certificates and finds one again by its thumbprint string.
 */
using TelnoVik.GARLENOR.Cryptography;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.FnsGpr.GnivcCryptography
{
    public interface ICertificateCache
    {
        void Add(Certificate certificate);

        Certificate Find(string thumbPrint);
    }
}
