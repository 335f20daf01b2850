using System.Net;

namespace KE.API.Auth.Tools
{
    /// <summary>
    /// A request failed for want of credentials when the service answered 401 Unauthorized.
    /// </summary>
    public class AuthenticationExceptionDetector : IAuthenticationExceptionDetector
    {
        public bool IsAuthenticationException(WebException webException)
        {
            return (webException?.Response as HttpWebResponse)?.StatusCode == HttpStatusCode.Unauthorized;
        }
    }
}
