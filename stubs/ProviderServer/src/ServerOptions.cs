// Stands in for the provider's servers: the settings the stand-in is started with.
namespace ProviderServer
{
    public class ServerOptions
    {
        public int Port { get; set; }
        public int TlsPort { get; set; }
        public string AccountsFile { get; set; }
        public string VersionsFile { get; set; }
        public string UpdateDirectory { get; set; }
        public string CertificateFile { get; set; }
        public string ServerCertificateFile { get; set; }
        public string ServerKeyFile { get; set; }
        public string ServiceVersion { get; set; } = "1.0.0.0";
    }
}
