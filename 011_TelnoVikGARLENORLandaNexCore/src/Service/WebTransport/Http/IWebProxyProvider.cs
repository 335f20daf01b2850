using System;
using System.Net;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport.Http
{
    public interface IWebProxyProvider
    {
        bool SuppressUI { set; }
        IWebProxy GetWebProxy(Uri uri);
        bool TryAuthenticate();
    }
}
