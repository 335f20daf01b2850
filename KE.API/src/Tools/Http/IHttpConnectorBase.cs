using System;
using System.Net;

namespace KE.API.Tools.Http
{
    /// <summary>
    /// Sends HTTP requests to the provider's services: Invoke does the whole exchange, CreateRequest and
    /// GetLoggedResponse let a caller read the response itself.
    /// </summary>
    public interface IHttpConnectorBase
    {
        /// <summary>
        /// Sends requestData (if any) to uri and returns the response; changeHttpWebRequest may adjust the request
        /// (method, content type, headers) before it is sent. A response with an error status throws WebException.
        /// </summary>
        HttpResult Invoke(Uri uri, byte[] requestData = null, Action<HttpWebRequest> changeHttpWebRequest = null);

        HttpWebRequest CreateRequest(Uri uri, byte[] requestData, Action<HttpWebRequest> changeHttpWebRequest);

        WebResponse GetLoggedResponse(HttpWebRequest httpWebRequest);
    }
}
