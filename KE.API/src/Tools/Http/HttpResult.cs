/*
 * Holds one finished response so callers can use it after the connection is closed.
 */
using System;
using System.Net;

using TelnoVik.GARLENOR.LandaNex.Tools.Data;

namespace KE.API.Tools.Http
{
    /// <summary>
    /// A response read to its end: status, headers and body.
    /// </summary>
    public class HttpResult
    {
        public HttpResult(Uri uri, int responseStatusCode, WebHeaderCollection headers, IDataWithSize data)
        {
            Uri = uri;
            ResponseStatusCode = responseStatusCode;
            // Null headers or body become empty ones, so Headers and Data are never null.
            Headers = headers ?? new WebHeaderCollection();
            Data = data ?? MemoryData.Empty;
        }

        public Uri Uri { get; }

        public int ResponseStatusCode { get; }

        public WebHeaderCollection Headers { get; }

        public IDataWithSize Data { get; }
    }
}
