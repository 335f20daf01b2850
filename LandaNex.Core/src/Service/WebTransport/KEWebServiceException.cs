using System;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport
{
    /// <summary>
    /// A call to the server failed; carries the server it went to and the server's reply text, if
    /// any. It is a transport error, so a job that met it may be repeated.
    /// </summary>
    public class KEWebServiceException : KETransportException
    {
        public KEWebServiceException(Exception innerException, ServerInfo server, string responseString)
            : base(GetMessage(innerException, responseString), innerException)
        {
            Server = server;
            ResponseString = responseString;
        }

        public ServerInfo Server { get; private set; }
        public string ResponseString { get; private set; }

        private static string GetMessage(Exception innerException, string responseString)
        {
            var message = innerException == null ? "Ошибка обращения к серверу" : innerException.Message;
            return string.IsNullOrEmpty(responseString) ? message : message + Environment.NewLine + responseString;
        }
    }
}
