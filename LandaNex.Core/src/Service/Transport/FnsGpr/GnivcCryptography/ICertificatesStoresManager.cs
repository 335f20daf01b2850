/*
 * Looks up a certificate by its hash bytes across certificate stores and returns null when none
 * matches.
 */
using JetBrains.Annotations;

using TelnoVik.GARLENOR.Cryptography;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.FnsGpr.GnivcCryptography
{
    public interface ICertificatesStoresManager
    {
        [CanBeNull]
        Certificate FindCertificateByHash([NotNull] byte[] certificateHash);
    }
}
