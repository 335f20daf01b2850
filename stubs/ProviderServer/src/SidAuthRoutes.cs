// Stands in for the provider's certificate sign-in (the "Auth" service of KE.API's AuthV5Client): a random key encrypted
// (CMS, by `openssl cms` — GOST 28147 through the gost engine for GOST keys, AES otherwise) to the certificate sent,
// and a session id for whoever sends the key back decrypted.
//   POST {auth}/authenticate-by-cert?free=false   body the certificate -> {"EncryptedKey", "Link": {"Rel", "Href"}};
//                                                 403 {"Code": 203} unreadable, 202 expired or named by no account
//   POST {auth}/approve-cert/{requestId}          body the decrypted key -> {"Sid"}; 403 {"Code": 302} unknown request, 305 wrong key
//   GET  /auth/token-by-au?abonent=&user=         (service discovery's /rels/auth/obtain-token-by-au, Authorization: auth.sid {sid})
//                                                 <token>base64</token>: a random token CMS-encrypted to the sign-in's certificate,
//                                                 which the account's organizations must name (when they name any); 401 without a
//                                                 session, 403 {"Code": 202} another's certificate, 404 an unknown account
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Xml.Linq;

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
            else if(x.Is("GET", 2) && x.Segment(1) == "token-by-au")
                TokenByAU(x);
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

        private void TokenByAU(Exchange x)
        {
            var account = Guid.TryParse(x.Arg("abonent"), out var abonentId) && Guid.TryParse(x.Arg("user"), out var userId) ? store.FindAccount(abonentId, userId) : null;
            var certificate = store.SessionCertificate(x);
            List<string> own;
            lock(store.Sync)
                own = account?["organizations"].Select(o => (string)o["certificate"]?["rawData"]).Where(c => c != null).ToList();
            if(account == null)
                x.Fail(404, "Нет учётной записи абонента " + x.Arg("abonent") + ", пользователя " + x.Arg("user"));
            else if(certificate == null)
                x.Reply(401, new byte[0], null, ("WWW-Authenticate", "auth.sid"));
            else if(own.Count > 0 && !own.Contains(certificate))
                x.ReplyJson(new JObject {["Code"] = 202}, 403);
            else
                x.ReplyText(new XElement("token", Convert.ToBase64String(Cms.Encrypt(RandomKey(), new X509Certificate2(Convert.FromBase64String(certificate))))).ToString(),
                            "application/xml; charset=utf-8");
        }

        private static byte[] RandomKey()
        {
            var key = new byte[32];
            using(var random = RandomNumberGenerator.Create())
                random.GetBytes(key);
            return key;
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
            var key = RandomKey();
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
