using System;
using System.Net;

namespace KE.API.Tools.Http
{
    /// <summary>
    /// Gives the proxy for a request and asks for its credentials when the proxy refuses them.
    /// </summary>
    public interface IWebProxyProvider
    {
        IWebProxy GetWebProxy(Uri uri);

        /// <summary>
        /// True when new credentials were obtained and the request is worth repeating.
        /// </summary>
        bool TryAuthenticate();
    }
}
