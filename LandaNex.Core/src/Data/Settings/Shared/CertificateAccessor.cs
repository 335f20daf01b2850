using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.Settings.Shared
{
    /// <summary>
    /// Gives the certificate kept as serialized bytes; it is parsed anew on every call, nothing is cached.
    /// </summary>
    public class CertificateAccessor
    {
        [NotNull]
        public Cryptography.Certificate Get([NotNull] byte[] certificateContent)
        {
            return new Cryptography.Certificate(certificateContent);
        }
    }
}
