using System;
using System.Net;

namespace KE.API.Auth.Proxy
{
    /// <summary>
    /// Detects a proxy's refusal: a WebException, itself or inside the exception, with status 407.
    /// </summary>
    public class ProxyAuthenticationExceptionDetector : IProxyAuthenticationExceptionDetector
    {
        public bool IsDetected(Exception exception)
        {
            for(var current = exception; current != null; current = current.InnerException)
                if((current as WebException)?.Response is HttpWebResponse response && response.StatusCode == HttpStatusCode.ProxyAuthenticationRequired)
                    return true;
            return false;
        }
    }
}
