using System;

namespace KE.API.Auth.Proxy
{
    /// <summary>
    /// Runs a call again each time the proxy refuses it, after asking for new proxy credentials, until the call
    /// goes through or the user cancels (then the refusal is thrown).
    /// </summary>
    public class ProxyAuthenticatedInvoker
    {
        /// <param name="detector">Tells a proxy's refusal from other failures.</param>
        /// <param name="doCancelOnProxyError">Asks for new credentials; true when the user cancelled.</param>
        public ProxyAuthenticatedInvoker(IProxyAuthenticationExceptionDetector detector, Func<bool> doCancelOnProxyError)
        {
            this.detector = detector ?? throw new ArgumentNullException(nameof(detector));
            this.doCancelOnProxyError = doCancelOnProxyError ?? throw new ArgumentNullException(nameof(doCancelOnProxyError));
        }

        public T Invoke<T>(Func<T> call)
        {
            while(true)
            {
                try
                {
                    return call();
                }
                catch(Exception exception) when(detector.IsDetected(exception))
                {
                    if(doCancelOnProxyError())
                        throw;
                }
            }
        }

        private readonly IProxyAuthenticationExceptionDetector detector;
        private readonly Func<bool> doCancelOnProxyError;
    }
}
