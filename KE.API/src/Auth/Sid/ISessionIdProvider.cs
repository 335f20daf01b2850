/*
 * Returns a session id for a certificate; NotNull is only an analysis hint, not a runtime check.
 */
using JetBrains.Annotations;

using TelnoVik.GARLENOR.Cryptography;

namespace KE.API.Auth.Sid
{
    public interface ISessionIdProvider
    {
        string GetSessionId([NotNull] Certificate certificate);
    }
}
