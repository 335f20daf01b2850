// Stands in for the provider's certificate sign-in (the "Auth" service of 009's AuthV5Client): a random key encrypted
// (CMS, by `openssl cms` — GOST 28147 through the gost engine for GOST keys, AES otherwise) to the certificate sent,
// and a session id for whoever sends the key back decrypted.
//   POST {auth}/authenticate-by-cert?free=false   body the certificate -> {"EncryptedKey", "Link": {"Rel", "Href"}};
//                                                 403 {"Code": 203} unreadable, 202 expired or named by no account
//   POST {auth}/approve-cert/{requestId}          body the decrypted key -> {"Sid"}; 403 {"Code": 302} unknown request, 305 wrong key
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

using Newtonsoft.Json.Linq;

namespace ProviderServer
{
    public class SidAuthRoutes
    {
        public SidAuthRoutes(Store store, string baseUri)
        {
            this.store = store;
            this.baseUri = baseUri;
        }

        public void Serve(Exchange x)
        {
            if(x.Is("POST", 2) && x.Segment(1) == "authenticate-by-cert")
                AuthenticateByCertificate(x);
            else if(x.Is("POST", 3) && x.Segment(1) == "approve-cert")
            {
                (byte[] Key, string Certificate) pending;
                lock(store.Sync)
                    pendingKeys.TryGetValue(x.Segment(2), out pending);
                var key = pending.Key;
                if(key == null)
                    x.ReplyJson(new JObject {["Code"] = 302}, 403);
                else if(!key.SequenceEqual(x.Body))
                    x.ReplyJson(new JObject {["Code"] = 305}, 403);
                else
                {
                    var sid = Guid.NewGuid().ToString("N");
                    lock(store.Sync)
                    {
                        pendingKeys.Remove(x.Segment(2));
                        store.Sessions[sid] = pending.Certificate;
                    }
                    x.ReplyJson(new JObject {["Sid"] = sid});
                }
            }
        }

        private void AuthenticateByCertificate(Exchange x)
        {
            X509Certificate2 certificate;
            try
            {
                certificate = new X509Certificate2(x.Body);
            }
            catch(CryptographicException)
            {
                x.ReplyJson(new JObject {["Code"] = 203}, 403);
                return;
            }
            List<string> known;
            lock(store.Sync)
                known = store.Accounts.SelectMany(a => a["organizations"]).Select(o => (string)o["certificate"]?["rawData"]).Where(c => c != null).ToList();
            if(DateTime.Now > certificate.NotAfter || DateTime.Now < certificate.NotBefore || known.Count > 0 && !known.Contains(Convert.ToBase64String(certificate.RawData)))
            {
                x.ReplyJson(new JObject {["Code"] = 202}, 403);
                return;
            }
            var key = new byte[32];
            using(var random = RandomNumberGenerator.Create())
                random.GetBytes(key);
            var requestId = Guid.NewGuid().ToString("N");
            lock(store.Sync)
                pendingKeys[requestId] = (key, Convert.ToBase64String(certificate.RawData));
            x.ReplyJson(new JObject
                {
                    ["EncryptedKey"] = Encrypt(key, certificate),
                    ["Link"] = new JObject {["Rel"] = "approve-cert", ["Href"] = baseUri + "/auth/approve-cert/" + requestId}
                });
        }

        private static byte[] Encrypt(byte[] content, X509Certificate2 certificate)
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

        private readonly Store store;
        private readonly string baseUri;
        private readonly Dictionary<string, (byte[] Key, string Certificate)> pendingKeys = new Dictionary<string, (byte[] Key, string Certificate)>();
    }
}
