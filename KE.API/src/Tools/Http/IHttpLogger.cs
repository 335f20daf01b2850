using System.Net;

namespace KE.API.Tools.Http
{
    /// <summary>
    /// Writes the requests a connector sends and the responses it gets to the log.
    /// </summary>
    public interface IHttpLogger
    {
        void LogRequest(HttpWebRequest request);

        void LogResponse(HttpWebRequest request, WebResponse response);
    }
}
