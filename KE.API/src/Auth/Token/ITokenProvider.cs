using JetBrains.Annotations;

using TelnoVik.GARLENOR.Cryptography;

namespace KE.API.Auth.Token
{
    /// <summary>
    /// Obtains an authentication token for a certificate, which must not be null.
    /// </summary>
    public interface ITokenProvider
    {
        [NotNull]
        byte[] GetToken([NotNull] Certificate certificate);
    }
}
