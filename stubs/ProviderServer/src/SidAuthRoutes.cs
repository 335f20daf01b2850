// Stands in for the provider's certificate sign-in (the "Auth" service of 009's AuthV5Client): a random key encrypted
// (CMS, by `openssl cms` — GOST 28147 through the gost engine for GOST keys, AES otherwise) to the certificate sent,
// and a session id for whoever sends the key back decrypted.
//   POST {auth}/authenticate-by-cert?free=false   body the certificate -> {"EncryptedKey", "Link": {"Rel", "Href"}};
//                                                 403 {"Code": 203} unreadable, 202 expired or named by no account
//   POST {auth}/approve-cert/{requestId}          body the decrypted key -> {"Sid"}; 403 {"Code": 302} unknown request, 305 wrong key
using System;
using System.Collections.Generic;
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
                    ["EncryptedKey"] = Cms.Encrypt(key, certificate),
                    ["Link"] = new JObject {["Rel"] = "approve-cert", ["Href"] = baseUri + "/auth/approve-cert/" + requestId}
                });
        }

        private readonly Store store;
        private readonly string baseUri;
        private readonly Dictionary<string, (byte[] Key, string Certificate)> pendingKeys = new Dictionary<string, (byte[] Key, string Certificate)>();
    }
}
