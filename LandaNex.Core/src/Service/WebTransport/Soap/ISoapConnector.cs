/*
 * Contract for a SOAP connection that invokes methods by name with a configurable timeout and
 * proxy. It raises AuthenticationRequired when credentials are needed.
 */
using System;
using System.Net;

using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport.Soap
{
    public interface ISoapConnector
    {
        event AuthenticationRequiredDelegate AuthenticationRequired;
        object Invoke(string methodName, params object[] args);
        Uri Uri { get; }
        int Timeout { get; set; }
        IWebProxy WebProxy { get; set; }
        [CanBeNull]
        WebHeaderCollection ResponseHeaders { get; }
    }

    /// <summary>
    /// Handlers set cancel through the out parameter. The proxy argument is where credentials are
    /// supplied.
    /// </summary>
    public delegate void AuthenticationRequiredDelegate(IWebProxy proxyCredential, out bool cancel);
}
