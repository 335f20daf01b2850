using System;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Diagnostics;

using ProviderServer;

namespace ProviderServer.Tests
{
    /// <summary>
    /// Starts the provider servers' stand-in (stubs/ProviderServer) in the test process on free ports of 127.0.0.1 and
    /// stops it on Dispose. Its certificate (localhost.crt) is put into the user's trusted roots of Mono, so the clients
    /// check it as they check any server (by the name localhost: Mono matches no IP address against a certificate); the service discovery is reached as https://{ServerName}/keservice/.
    /// </summary>
    public sealed class ProviderServerHost : IDisposable
    {
        private ProviderServerHost(ServerOptions options)
        {
            // Mono's TLS checks servers against the user's "new-certs" store, which cert-sync (of mono-devel) fills;
            // X509Store.Add writes only the older store.
            using(var certSync = Process.Start(new ProcessStartInfo("cert-sync", "--user \"" + Path.ChangeExtension(options.CertificateFile, ".crt") + "\"")
                {
                    UseShellExecute = false,
                    RedirectStandardOutput = true
                }))
            {
                certSync.StandardOutput.ReadToEnd();
                certSync.WaitForExit();
            }
            server = new Server(options);
            try
            {
                server.Start();
            }
            catch(Exception)
            {
                server.Dispose();
                throw;
            }
            TlsPort = options.TlsPort;
        }

        /// <summary>
        /// The arguments are those of the command line (see stubs/ProviderServer/src/Program.cs); null leaves one out.
        /// </summary>
        public static ProviderServerHost Start(string accountsFile = null, string versionsFile = null, string updateDirectory = null,
                                               string serverCertificateFile = null, string serverKeyFile = null)
        {
            // A probed port may be taken before the stand-in binds it (by a client connection's local end, say): then
            // the start is tried again on new ports.
            for(var attempt = 1;; attempt++)
                try
                {
                    return new ProviderServerHost(new ServerOptions
                        {
                            Port = FreePort(),
                            TlsPort = FreePort(),
                            AccountsFile = accountsFile,
                            VersionsFile = versionsFile,
                            UpdateDirectory = updateDirectory,
                            ServerCertificateFile = serverCertificateFile,
                            ServerKeyFile = serverKeyFile,
                            CertificateFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "localhost.pfx")
                        });
                }
                catch(Win32Exception) when(attempt < 5)
                {
                }
        }

        /// <summary>http://127.0.0.1:{port}, the root of the plain HTTP services.</summary>
        public string BaseUri => server.BaseUri;

        /// <summary>The server name of an account: localhost:{TLS port}.</summary>
        public string ServerName => "localhost:" + TlsPort;

        public int TlsPort { get; }

        public Store Store => server.Store;

        public void Dispose()
        {
            server.Dispose();
        }

        private static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        private readonly Server server;
    }
}
