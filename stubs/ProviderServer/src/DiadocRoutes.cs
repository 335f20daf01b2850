// Stands in for the e-document service's API (the routes at the top of Diadoc.Api's DiadocApi.cs): sign-in by
// certificate with the token encrypted to it, the boxes of the accounts file ("boxes": [{"boxId", "title"}]) and the
// messages posted, which it keeps and lists back.
//   POST /diadoc/Authenticate         body the certificate -> the token, CMS-encrypted to it
//   GET  /diadoc/GetBox?boxId=        Box, 404 for an unknown box
//   POST /diadoc/PostMessage          MessageToPost (Authorization: DiadocAuth ...,ddauth_token=...) -> Message; 401 without a token given
//   GET  /diadoc/messages             the messages posted
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.RegularExpressions;

using Newtonsoft.Json.Linq;

namespace ProviderServer
{
    public class DiadocRoutes
    {
        public DiadocRoutes(Store store)
        {
            this.store = store;
        }

        public void Serve(Exchange x)
        {
            if(x.Is("POST", 2) && x.Segment(1) == "Authenticate")
            {
                X509Certificate2 certificate;
                try
                {
                    certificate = new X509Certificate2(x.Body);
                }
                catch(CryptographicException)
                {
                    x.Fail(400, "Сертификат не читается");
                    return;
                }
                var token = Guid.NewGuid().ToString("N");
                lock(store.Sync)
                    tokens.Add(token);
                x.Reply(200, Cms.Encrypt(Encoding.UTF8.GetBytes(token), certificate), "application/octet-stream");
            }
            else if(x.Is("GET", 2) && x.Segment(1) == "GetBox")
            {
                var box = store.Boxes.FirstOrDefault(b => (string)b["boxId"] == x.Arg("boxId"));
                if(box == null)
                    x.Fail(404, "Нет ящика " + x.Arg("boxId"));
                else
                    x.ReplyJson(box);
            }
            else if(x.Is("POST", 2) && x.Segment(1) == "PostMessage")
            {
                var token = Regex.Match(x.Request.Headers["Authorization"] ?? "", @"ddauth_token=([^,\s]+)").Groups[1].Value;
                lock(store.Sync)
                    if(!tokens.Contains(token))
                    {
                        x.Fail(401, "Нет входа по сертификату");
                        return;
                    }
                var message = (JObject)x.Json();
                if(store.Boxes.All(b => (string)b["boxId"] != (string)message["fromBoxId"]))
                {
                    x.Fail(404, "Нет ящика " + message["fromBoxId"]);
                    return;
                }
                message["messageId"] = Guid.NewGuid().ToString();
                lock(store.Sync)
                    messages.Add(message);
                x.ReplyJson(new JObject {["messageId"] = message["messageId"], ["fromBoxId"] = message["fromBoxId"], ["toBoxId"] = message["toBoxId"]});
            }
            else if(x.Is("GET", 2) && x.Segment(1) == "messages")
                lock(store.Sync)
                    x.ReplyJson(new JArray(messages));
        }

        private readonly Store store;
        private readonly HashSet<string> tokens = new HashSet<string>();
        private readonly List<JObject> messages = new List<JObject>();
    }
}
