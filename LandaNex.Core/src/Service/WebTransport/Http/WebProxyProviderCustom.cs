/*
 * Supplies proxies for HTTP requests from the stored proxy settings. GetWebProxy attaches the
 * stored credentials to the proxy it returns for each URI. TryAuthenticate lets the settings
 * accessor refresh those credentials, and skips that step when SuppressUI is set.
 */
using System;
using System.Net;
using KE.API.Tools.Http;
using TelnoVik.GARLENOR.LandaNex.Core.Settings;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport.Http
{
    public class WebProxyProviderCustom : IWebProxyProvider
    {
        private readonly ProxySettingAccessor proxySettingAccessor;

        public WebProxyProviderCustom(ProxySettingAccessor proxySettingAccessor)
        {
            this.proxySettingAccessor = proxySettingAccessor;
            SuppressUI = false;
        }

        public bool SuppressUI { private get; set; }

        public IWebProxy GetWebProxy(Uri uri)
        {
            var proxy = proxySettingAccessor.GetWebProxy(uri);
            proxy.Credentials = proxySettingAccessor.GetProxyCredential();
            return proxy;
        }

        /// <summary>
        /// Returns false only when the credential update reports cancellation; with SuppressUI set
        /// no update happens and the result is true.
        /// </summary>
        public bool TryAuthenticate()
        {
            var cancelled = false;
            if (!SuppressUI)
            {  
                proxySettingAccessor.UpdateCredential(proxySettingAccessor.GetProxyCredential(), out cancelled);
            }
            return !cancelled;
        }
    }
}
