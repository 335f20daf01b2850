// Stands in for the provider's servers (service discovery, LandaNex API, Extern API v1/v2, print service, drive,
// reporting API, update server, KEWebService SOAP): the entry point, which reads the command line and starts them.
using System;
using System.IO;
using System.Threading;

namespace ProviderServer
{
    public static class Program
    {
        // ProviderServer.exe --port N [--tls-port M] [--accounts accounts.json] [--versions versions.xml] [--update-dir DIR]
        //                    [--certificate file.pfx] [--version 1.0.0.0] [--server-cert server.cer --server-key server.key]
        public static int Main(string[] args)
        {
            var options = new ServerOptions();
            for(var i = 0; i + 1 < args.Length; i += 2)
            {
                var value = args[i + 1];
                switch(args[i])
                {
                case "--port": options.Port = int.Parse(value); break;
                case "--tls-port": options.TlsPort = int.Parse(value); break;
                case "--accounts": options.AccountsFile = value; break;
                case "--versions": options.VersionsFile = value; break;
                case "--update-dir": options.UpdateDirectory = value; break;
                case "--certificate": options.CertificateFile = value; break;
                case "--server-cert": options.ServerCertificateFile = value; break;
                case "--server-key": options.ServerKeyFile = value; break;
                case "--version": options.ServiceVersion = value; break;
                default:
                    Console.Error.WriteLine("Неизвестный параметр " + args[i]);
                    return 2;
                }
            }
            if(options.Port == 0)
            {
                Console.Error.WriteLine("Usage: ProviderServer.exe --port N [--tls-port M] [--accounts FILE] [--versions FILE] [--update-dir DIR] [--certificate FILE.pfx] [--version V] [--server-cert FILE --server-key FILE.pem]");
                return 2;
            }
            if(options.CertificateFile == null)
                options.CertificateFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "localhost.pfx");
            using(var server = new Server(options))
            {
                server.Start();
                Console.WriteLine("listening on " + server.BaseUri + (options.TlsPort != 0 ? " and https://127.0.0.1:" + options.TlsPort + "/" : ""));
                var stop = new ManualResetEvent(false);
                Console.CancelKeyPress += (s, e) =>
                    {
                        e.Cancel = true;
                        stop.Set();
                    };
                // A line "stop" on standard input stops the server too: tests start it with redirected input.
                new Thread(() =>
                    {
                        string line;
                        while((line = Console.ReadLine()) != null)
                            if(line.Trim() == "stop")
                                stop.Set();
                    }) {IsBackground = true}.Start();
                stop.WaitOne();
            }
            return 0;
        }
    }
}
