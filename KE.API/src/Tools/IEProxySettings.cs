using System;
using System.Net;

namespace KE.API.Tools
{
    /// <summary>
    /// The proxy the system (Internet Explorer) settings name, with the user's own credentials.
    /// </summary>
    public class IEProxySettings
    {
        public IWebProxy GetWebProxy(Uri uri)
        {
            var proxy = WebRequest.GetSystemWebProxy();
            proxy.Credentials = CredentialCache.DefaultCredentials;
            return proxy;
        }
    }
}
