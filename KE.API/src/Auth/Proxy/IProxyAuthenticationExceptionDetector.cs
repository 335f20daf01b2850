using System;

namespace KE.API.Auth.Proxy
{
    /// <summary>
    /// Tells whether an exception comes from proxy authentication.
    /// </summary>
    public interface IProxyAuthenticationExceptionDetector
    {
        bool IsDetected(Exception exception);
    }
}
