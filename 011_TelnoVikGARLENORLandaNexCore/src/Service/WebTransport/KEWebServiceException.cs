using System;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport
{
    /// <summary>
    /// A failed call to a web service: the cause, the server that was called and the text of its
    /// response, when there was one.
    /// </summary>
    public class KEWebServiceException : ApplicationException
    {
        public KEWebServiceException(Exception innerException, ServerInfo server, string responseText)
            : base(innerException.Message, innerException)
        {
            Server = server;
            ResponseText = responseText;
        }

        public ServerInfo Server { get; private set; }
        public string ResponseText { get; private set; }
    }
}
