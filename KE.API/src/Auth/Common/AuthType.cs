/*
 * Closed set of authentication kinds, each identified by the scheme string looked for in
 * WWW-Authenticate. The private constructor keeps the three static instances the only ones, so
 * reference comparison identifies a kind.
 */
namespace KE.API.Auth.Common
{
    public sealed class AuthType
    {
        private AuthType(string scheme)
        {
            Scheme = scheme;
        }

        public string Scheme { get; }

        public static readonly AuthType Unknown = new AuthType(string.Empty);
        public static readonly AuthType Token = new AuthType("oauth");
        public static readonly AuthType Sid = new AuthType("auth.sid");
    }
}
