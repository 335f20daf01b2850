/*
 * Works out which authentication kind a server asks for from the WWW-Authenticate header on the
 * response attached to a failed request.
 */
using System.Net;
using KE.API.Auth.Common;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace KE.API.Auth.Tools
{
    public class AuthTypeDetector : IAuthTypeDetector
    {
        /// <summary>
        /// A missing exception, response, header collection or header value gives Unknown.
        /// Otherwise a case-insensitive substring match is tried, oauth before auth.sid, so a
        /// header listing both schemes resolves to Token.
        /// </summary>
        public AuthType GetTypeFrom(WebException webException)
        {
            if (webException == null)
                return AuthType.Unknown;
            if (webException.Response == null)
                return AuthType.Unknown;
            if (webException.Response.Headers == null)
                return AuthType.Unknown;
            var wwwAuthenticate = webException.Response.Headers[HttpResponseHeader.WwwAuthenticate];
            if (string.IsNullOrWhiteSpace(wwwAuthenticate))
                return AuthType.Unknown;
            if (wwwAuthenticate.ContainsIgnoreCase(AuthType.Token.Scheme))
                return AuthType.Token;
            if (wwwAuthenticate.ContainsIgnoreCase(AuthType.Sid.Scheme))
                return AuthType.Sid;
            return AuthType.Unknown;
        }
    }
}
