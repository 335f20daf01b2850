// Stands in for the TLS front of the provider's servers: takes TLS connections on the TLS port with the stand-in's
// certificate and relays the plain bytes to the stand-in's HTTP port.
using System;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;
using System.Threading;

namespace ProviderServer
{
    public class TlsRelay : IDisposable
    {
        public TlsRelay(int tlsPort, int targetPort, X509Certificate2 certificate)
        {
            this.targetPort = targetPort;
            this.certificate = certificate;
            listener = new TcpListener(IPAddress.Loopback, tlsPort);
        }

        public void Start()
        {
            listener.Start();
            new Thread(Accept) {IsBackground = true}.Start();
        }

        public void Dispose()
        {
            listener.Stop();
        }

        private void Accept()
        {
            while(true)
            {
                TcpClient client;
                try
                {
                    client = listener.AcceptTcpClient();
                }
                catch(Exception)
                {
                    return;
                }
                new Thread(() => Relay(client)) {IsBackground = true}.Start();
            }
        }

        private void Relay(TcpClient client)
        {
            try
            {
                using(client)
                using(var tls = new SslStream(client.GetStream()))
                using(var target = new TcpClient("127.0.0.1", targetPort))
                {
                    // Only TLS 1.2 is offered, and no client certificate is asked for.
                    tls.AuthenticateAsServer(certificate, false, SslProtocols.Tls12, false);
                    var plain = target.GetStream();
                    var back = new Thread(() => Pump(plain, tls)) {IsBackground = true};
                    back.Start();
                    Pump(tls, plain);
                    target.Client.Shutdown(SocketShutdown.Both);
                    back.Join();
                }
            }
            catch(Exception e)
            {
                Console.Error.WriteLine("TLS: " + e.Message);
            }
        }

        private static void Pump(Stream from, Stream to)
        {
            var buffer = new byte[16384];
            try
            {
                int read;
                while((read = from.Read(buffer, 0, buffer.Length)) > 0)
                {
                    to.Write(buffer, 0, read);
                    to.Flush();
                }
            }
            catch(IOException)
            {
            }
            catch(ObjectDisposedException)
            {
            }
        }

        private readonly int targetPort;
        private readonly X509Certificate2 certificate;
        private readonly TcpListener listener;
    }
}
