using JetBrains.Annotations;

using TelnoVik.GARLENOR.Cryptography;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.Settings.Shared
{
    /// <summary>
    /// Gives the certificate kept as serialized bytes; it is parsed anew on every call, nothing is cached.
    /// </summary>
    public class CertificateAccessor
    {
        [NotNull]
        public Certificate Get([NotNull] byte[] certificateContent)
        {
            return new Certificate(certificateContent);
        }
    }
}
