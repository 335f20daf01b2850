using System;
using System.IO;
using System.Net;
using System.Net.Sockets;

using Xunit;

namespace ProviderServer.Tests
{
    public class ProviderServerHostTests
    {
        [Fact]
        public void ServiceDiscoveryAnswersOverTrustedTlsUntilStopped()
        {
            string serverName;
            using(var host = ProviderServerHost.Start())
            {
                // Copied out so the name can still be used after the using block disposes the
                // host.
                serverName = host.ServerName;
                var request = WebRequest.CreateHttp("https://" + serverName + "/keservice/");
                // Closes the connection after the response rather than keeping it for reuse by the
                // later request.
                request.KeepAlive = false;
                using(var response = request.GetResponse())
                using(var reader = new StreamReader(response.GetResponseStream()))
                    Assert.Contains("rel=\"landanex-api\" href=\"" + host.BaseUri + "/landanex.api/\"", reader.ReadToEnd());
            }
            var stopped = Assert.Throws<WebException>(() => WebRequest.CreateHttp("https://" + serverName + "/keservice/").GetResponse());
            // A stopped server must give ConnectFailure, not a timeout or a TLS error.
            Assert.Equal(WebExceptionStatus.ConnectFailure, stopped.Status);
        }
    }
}
