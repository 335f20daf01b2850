/*
 * Reads the recipient certificate hash out of encrypted data; both the input and the result are
 * non-null.
 */
using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.FnsGpr.GnivcCryptography
{
    public interface IEncryptedDataDescriptor
    {
        [NotNull]
        byte[] GetRecipientCertificateHash([NotNull] byte[] data);
    }
}
