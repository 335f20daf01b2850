// Stands in for the provider's encryption to a client's certificate (sign-in keys and tokens): CMS enveloped data made
// by `openssl cms` — GOST 28147 through the gost engine for GOST keys, AES otherwise.
using System;
using System.Diagnostics;
using System.IO;
using System.Security.Cryptography.X509Certificates;

namespace ProviderServer
{
    public static class CmsEncryptor
    {
        public static byte[] Encrypt(byte[] content, X509Certificate2 certificate)
        {
            var directory = Path.Combine(Path.GetTempPath(), "provider-server-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(directory);
            try
            {
                File.WriteAllText(Path.Combine(directory, "recipient.pem"),
                                  "-----BEGIN CERTIFICATE-----\n" + Convert.ToBase64String(certificate.RawData, Base64FormattingOptions.InsertLineBreaks) + "\n-----END CERTIFICATE-----\n");
                File.WriteAllBytes(Path.Combine(directory, "content"), content);
                var gost = certificate.PublicKey.Oid.Value.StartsWith("1.2.643");
                var arguments = "cms -encrypt -binary -outform DER " + (gost ? "-engine gost -gost89" : "-aes256") + " -in content -out content.cms recipient.pem";
                using(var openssl = Process.Start(new ProcessStartInfo("openssl", arguments) {WorkingDirectory = directory, UseShellExecute = false, RedirectStandardError = true, RedirectStandardOutput = true}))
                {
                    var errors = openssl.StandardError.ReadToEnd();
                    openssl.StandardOutput.ReadToEnd();
                    openssl.WaitForExit();
                    if(openssl.ExitCode != 0)
                        throw new InvalidOperationException("openssl cms: " + errors);
                }
                return File.ReadAllBytes(Path.Combine(directory, "content.cms"));
            }
            finally
            {
                Directory.Delete(directory, true);
            }
        }
    }
}
