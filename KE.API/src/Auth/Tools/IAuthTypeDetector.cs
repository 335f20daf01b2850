using System.Net;

using KE.API.Auth.Common;

namespace KE.API.Auth.Tools
{
    /// <summary>
    /// The authentication scheme a refused request asks for.
    /// </summary>
    public interface IAuthTypeDetector
    {
        AuthType GetTypeFrom(WebException webException);
    }
}
