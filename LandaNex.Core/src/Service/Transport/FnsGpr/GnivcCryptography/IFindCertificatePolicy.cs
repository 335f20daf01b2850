/*
 * Resolves a Certificate from its hash bytes, the one lookup this policy declares.
 */
using TelnoVik.GARLENOR.Cryptography;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.FnsGpr.GnivcCryptography
{
    public interface IFindCertificatePolicy
    {
        Certificate FindByHash(byte[] certificateHash);
    }
}
