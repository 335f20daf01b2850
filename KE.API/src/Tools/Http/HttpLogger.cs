using System.Net;

using log4net;

namespace KE.API.Tools.Http
{
    /// <summary>
    /// Writes each request and its response status to the log, marked with the certificate the connector works
    /// under.
    /// </summary>
    public class HttpLogger : IHttpLogger
    {
        public HttpLogger(ILog log)
        {
            this.log = log;
        }

        public string CertSerialNumber { private get; set; }

        public string CertThumbprint { private get; set; }

        public void LogRequest(HttpWebRequest request)
        {
            log?.Info($"{request.Method} {request.RequestUri} (сертификат {CertSerialNumber}, {CertThumbprint})");
        }

        public void LogResponse(HttpWebRequest request, WebResponse response)
        {
            var status = (response as HttpWebResponse)?.StatusCode.ToString() ?? "нет ответа";
            log?.Info($"{request.Method} {request.RequestUri}: {status}");
        }

        private readonly ILog log;
    }
}
