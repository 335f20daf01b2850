using System;

namespace KE.API.Tools.Http
{
    /// <summary>
    /// Calls one service, whose root address is RootUri, through a connector.
    /// </summary>
    public interface IHttpConnectorInvoker
    {
        Uri RootUri { get; }

        HttpResult Invoke(IHttpRequestParams requestParams, byte[] content = null);
    }
}
