// Stands in for the provider's CMS work: encryption to a client's certificate (sign-in keys and tokens, replies), detached
// signatures by the server's own certificate (--server-cert, --server-key) and decryption of the contents sent encrypted
// to it, all by `openssl cms` — GOST 28147 through the gost engine for GOST keys, AES otherwise.
using System;
using System.Diagnostics;
using System.IO;
using System.Security.Cryptography.X509Certificates;

namespace ProviderServer
{
    public static class Cms
    {
        public static byte[] Encrypt(byte[] content, X509Certificate2 certificate)
        {
            var gost = certificate.PublicKey.Oid.Value.StartsWith("1.2.643");
            return Run(content, "-encrypt -binary -outform DER " + (gost ? "-engine gost -gost89" : "-aes256") + " -in content -out result recipient.pem", Pem(certificate), null);
        }

        // Null when no server key is given or the content is not encrypted to it.
        public static byte[] Decrypt(byte[] content, ServerOptions options)
        {
            if(options.ServerCertificateFile == null || options.ServerKeyFile == null)
                return null;
            try
            {
                return Run(content, "-decrypt -binary -inform DER -engine gost -in content -out result -recip recipient.pem -inkey key.pem",
                           Pem(new X509Certificate2(options.ServerCertificateFile)), File.ReadAllText(options.ServerKeyFile));
            }
            catch(InvalidOperationException)
            {
                return null;
            }
        }

        // The server's detached signature of the content; null when no server key is given.
        public static byte[] Sign(byte[] content, ServerOptions options)
        {
            if(options.ServerCertificateFile == null || options.ServerKeyFile == null)
                return null;
            return Run(content, "-sign -binary -outform DER -engine gost -in content -out result -signer recipient.pem -inkey key.pem",
                       Pem(new X509Certificate2(options.ServerCertificateFile)), File.ReadAllText(options.ServerKeyFile));
        }

        private static string Pem(X509Certificate2 certificate)
        {
            return "-----BEGIN CERTIFICATE-----\n" + Convert.ToBase64String(certificate.RawData, Base64FormattingOptions.InsertLineBreaks) + "\n-----END CERTIFICATE-----\n";
        }

        private static byte[] Run(byte[] content, string arguments, string recipient, string key)
        {
            var directory = Path.Combine(Path.GetTempPath(), "provider-server-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(directory);
            try
            {
                File.WriteAllText(Path.Combine(directory, "recipient.pem"), recipient);
                if(key != null)
                    File.WriteAllText(Path.Combine(directory, "key.pem"), key);
                File.WriteAllBytes(Path.Combine(directory, "content"), content);
                using(var openssl = Process.Start(new ProcessStartInfo("openssl", "cms " + arguments) {WorkingDirectory = directory, UseShellExecute = false, RedirectStandardError = true, RedirectStandardOutput = true}))
                {
                    openssl.StandardOutput.ReadToEndAsync();
                    var errors = openssl.StandardError.ReadToEnd();
                    openssl.WaitForExit();
                    if(openssl.ExitCode != 0)
                        throw new InvalidOperationException("openssl cms: " + errors);
                }
                return File.ReadAllBytes(Path.Combine(directory, "result"));
            }
            finally
            {
                Directory.Delete(directory, true);
            }
        }
    }
}
