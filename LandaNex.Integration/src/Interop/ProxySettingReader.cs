/*
 * Lets COM callers query the application's proxy settings, through one ProxySettingAccessor
 * created with the reader: whether a destination bypasses the proxy, which proxy to use and what
 * credential is stored. Destinations arrive as strings and are parsed with new Uri, which throws
 * for strings that are not absolute URIs.
 */
using System;
using System.Net;
using System.Runtime.InteropServices;

using TelnoVik.GARLENOR.LandaNex.Core.Settings;
using TelnoVik.GARLENOR.LandaNex.Integration.Old.Interop;

namespace TelnoVik.GARLENOR.LandaNex.Integration.Interop
{
    [Guid("F420EC8F-DCD2-41f3-B8B8-99D429C5C36D")]
    [ClassInterface(ClassInterfaceType.None)]
    [RegisteredComType]
    [OldCOMType]
    public class ProxySettingReader : _ProxySettingReader
    {
        public ProxySettingReader()
        {
            proxySettingAccessor = new ProxySettingAccessor();
        }

        public bool IsBypassed(string destinationUri)
        {
            var uri = new Uri(destinationUri);
            return proxySettingAccessor.GetWebProxy(uri).IsBypassed(uri);
        }

        public string GetProxy(string destinationUri)
        {
            var uri = new Uri(destinationUri);
            IWebProxy webProxy = proxySettingAccessor.GetWebProxy(uri);
            if (!webProxy.IsBypassed(uri))
                return webProxy.GetProxy(uri).Authority;
            return string.Empty;
        }

        public bool UpdateProxyCredential(string destination)
        {
            bool badCredential;
            // Passes the currently stored credential back in; true means the accessor did not flag
            // it as bad.
            proxySettingAccessor.UpdateCredential(proxySettingAccessor.GetProxyCredential(), out badCredential);
            return !badCredential;
        }

        public string UserName
        {
            get { return proxySettingAccessor.GetProxyCredential().UserName; }
        }

        public string Password
        {
            get { return proxySettingAccessor.GetProxyCredential().Password; }
        }

        private readonly ProxySettingAccessor proxySettingAccessor;
    }
}
