/*
 * Adds a write-only SuppressUI flag, per-URI proxy lookup and an authentication attempt to the
 * KE.API provider.
 */
using System;
using System.Net;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport.Http
{
    public interface IWebProxyProvider : KE.API.Tools.Http.IWebProxyProvider
    {
        bool SuppressUI { set; }
        IWebProxy GetWebProxy(Uri uri);
        bool TryAuthenticate();
    }
}
