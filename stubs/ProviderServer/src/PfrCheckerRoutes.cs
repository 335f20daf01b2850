// Stands in for the provider's PFR report checker (the "PfrChecker" external service), a session per docflow:
//   POST /pfr-checker/BeginSession?sessionId=S        body: the user's certificate -> a new password, encrypted to it (CMS)
//   GET  /pfr-checker/GetCheckStatus?sessionId=S      header password -> New | Checking | Checked | CheckFailed (ASCII)
//   POST /pfr-checker/StartCheckPack?sessionId=S      header password, body: gzip of <Package><Bunch Id FileName FormName>base64</Bunch>...
//   GET  /pfr-checker/GetProtocolWithDetalizationError?sessionId=S   header password -> gzip of <CheckProtocolCollection>: a
//        checkXml protocol a bunch, with an error for a bunch that is no well-formed XML
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Xml;
using System.Xml.Linq;

namespace ProviderServer
{
    public class PfrCheckerRoutes
    {
        private class Session
        {
            public string Password;
            public string Status = "New";
            public XElement Protocols;
        }

        public void Serve(Exchange x)
        {
            var sessionId = x.Arg("sessionId");
            if(sessionId == null)
            {
                x.Fail(400, "Нет sessionId");
                return;
            }
            if(x.Segment(1) == "BeginSession" && x.Is("POST", 2))
            {
                var session = new Session {Password = Guid.NewGuid().ToString("N")};
                lock(sessions)
                    sessions[sessionId] = session;
                x.Reply(200, Cms.Encrypt(Encoding.ASCII.GetBytes(session.Password), new X509Certificate2(x.Body)), "application/octet-stream");
                return;
            }
            Session found;
            lock(sessions)
                sessions.TryGetValue(sessionId, out found);
            if(found == null || found.Password != x.Request.Headers["password"])
                x.Fail(403, "Нет сессии проверки " + sessionId);
            else if(x.Segment(1) == "GetCheckStatus" && x.Is("GET", 2))
                x.Reply(200, Encoding.ASCII.GetBytes(found.Status), "text/plain");
            else if(x.Segment(1) == "StartCheckPack" && x.Is("POST", 2))
            {
                // The check runs inside this request, so a session's status goes from New straight
                // to Checked. Checking and CheckFailed are never set here.
                found.Protocols = Check(XDocument.Parse(Encoding.UTF8.GetString(ContentChecker.Unpack(x.Body, "GZip"))));
                found.Status = "Checked";
                x.Reply(200, new byte[0], null);
            }
            else if(x.Segment(1) == "GetProtocolWithDetalizationError" && x.Is("GET", 2) && found.Protocols != null)
                x.Reply(200, Gzip(Encoding.UTF8.GetBytes(found.Protocols.ToString())), "application/octet-stream");
            else
                x.Fail(404, "Нет метода " + x.Segment(1));
        }

        private static XElement Check(XDocument package)
        {
            var collection = new XElement("CheckProtocolCollection");
            foreach(var bunch in package.Root.Elements("Bunch"))
            {
                var fileName = (string)bunch.Attribute("FileName");
                var errors = new List<string>();
                try
                {
                    new XmlDocument().Load(new MemoryStream(Convert.FromBase64String(bunch.Value.Trim())));
                }
                catch(XmlException e)
                {
                    errors.Add("Файл " + fileName + " не является правильно построенным XML: " + e.Message);
                }
                var protocol = "<html><body><h1>Протокол проверки " + WebUtility.HtmlEncode(fileName) + "</h1>"
                               + (errors.Count == 0 ? "<p>Ошибок нет</p>" : string.Concat(errors.Select(e => "<p>" + WebUtility.HtmlEncode(e) + "</p>"))) + "</body></html>";
                collection.Add(new XElement("Protocols",
                                            new XElement("BunchId", (string)bunch.Attribute("Id")),
                                            new XElement("ProtocolType", "checkXml"),
                                            new XElement("ProtocolContentBase64", Convert.ToBase64String(Encoding.UTF8.GetBytes(protocol))),
                                            new XElement("WarningsCount", 0),
                                            new XElement("ErrorsCount", errors.Count),
                                            new XElement("CheckDescription", new XElement("Type", "checkXml"), new XElement("Caption", "CheckXML")),
                                            new XElement("ProtocolContentType", "html")));
            }
            return collection;
        }

        private static byte[] Gzip(byte[] data)
        {
            using(var result = new MemoryStream())
            {
                using(var gzip = new GZipStream(result, CompressionMode.Compress))
                    gzip.Write(data, 0, data.Length);
                return result.ToArray();
            }
        }

        private readonly Dictionary<string, Session> sessions = new Dictionary<string, Session>();
    }
}
