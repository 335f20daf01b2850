using System.Collections.Generic;

namespace KE.API.Tools.Http
{
    /// <summary>
    /// How HttpConnectorInvoker addresses one call: the service method (a path segment after the root URI), query
    /// arguments, the HTTP method, content type and extra headers.
    /// </summary>
    public interface IHttpRequestParams
    {
        /// <summary>
        /// Null means POST when there is a body and GET when there is none.
        /// </summary>
        string WebMethod { get; set; }

        string RemoteMethod { get; }

        string ContentType { get; set; }

        string Accept { get; set; }

        IEnumerable<KeyValuePair<string, string>> Args { get; }

        IEnumerable<KeyValuePair<string, string>> CustomHeaders { get; }

        IHttpRequestParams AddArg(string name, string value);

        IHttpRequestParams AddCustomHeader(string name, string value);
    }
}
