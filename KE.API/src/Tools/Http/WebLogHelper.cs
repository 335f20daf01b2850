using System.Linq;
using System.Net;

using log4net;

namespace KE.API.Tools.Http
{
    /// <summary>
    /// Writes SOAP calls and web requests and responses with their headers to the log at debug level.
    /// </summary>
    public static class WebLogHelper
    {
        public static void LogSoapRequest(ILog log, string methodName, object[] args)
        {
            if (!log.IsDebugEnabled)
                return;
            var arguments = (args ?? new object[0]).Select(arg => arg is byte[] bytes ? $"byte[{bytes.Length}]" : arg ?? "null");
            log.Debug($"SOAP {methodName}({string.Join(", ", arguments)})");
        }

        public static void LogWebRequestWithHeaders(ILog log, WebRequest request)
        {
            if (log.IsDebugEnabled)
                log.Debug($"{request.Method} {request.RequestUri}{FormatHeaders(request.Headers)}");
        }

        /// <summary>
        /// With logStatus the status code of an HTTP response is written too.
        /// </summary>
        public static void LogWebResponseWithHeaders(ILog log, WebResponse response, bool logStatus)
        {
            if (!log.IsDebugEnabled)
                return;
            var status = logStatus && response is HttpWebResponse httpResponse ? $" {(int)httpResponse.StatusCode} {httpResponse.StatusDescription}" : "";
            log.Debug($"Ответ {response.ResponseUri}{status}{FormatHeaders(response.Headers)}");
        }

        private static string FormatHeaders(WebHeaderCollection headers)
        {
            // Credentials (authorization headers, cookies) are not written out.
            return string.Concat(headers.AllKeys.Select(key => $"\r\n{key}: {(IsSecret(key) ? "***" : headers[key])}"));
        }

        private static bool IsSecret(string headerName)
        {
            var name = headerName.ToLowerInvariant();
            return name.Contains("auth") || name.Contains("cookie");
        }
    }
}
