using System.Net;

namespace KE.API.Auth.Tools
{
    /// <summary>
    /// Tells whether a failed request failed because the service wants (new) credentials.
    /// </summary>
    public interface IAuthenticationExceptionDetector
    {
        bool IsAuthenticationException(WebException webException);
    }
}
