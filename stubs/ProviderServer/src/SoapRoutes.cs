// Stands in for the legacy KEWebService (SOAP 1.1, document/literal wrapped, namespace http://tempuri.org/), the
// operations listed at the top of 011's KEWebServiceProxy. It answers the time and the update question, finds the
// certificates it knows by thumbprint, keeps the letter packages it is sent and gives them back by id; operations that
// need the provider's package formats (ExchangePackage, the news and event logs, warrant info) answer with a fault.
//   POST /soap/KEWebService.asmx
using System;
using System.Linq;
using System.Security;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Xml;

namespace ProviderServer
{
    public class SoapRoutes
    {
        public SoapRoutes(Store store, ServerOptions options)
        {
            this.store = store;
            this.options = options;
        }

        public void Serve(Exchange x)
        {
            if(!x.Is("POST", 2))
                return;
            var envelope = new XmlDocument();
            envelope.LoadXml(Encoding.UTF8.GetString(x.Body));
            var namespaces = new XmlNamespaceManager(envelope.NameTable);
            namespaces.AddNamespace("s", SoapNs);
            var call = envelope.SelectSingleNode("/s:Envelope/s:Body/*", namespaces) as XmlElement;
            if(call == null)
            {
                Fault(x, "soap:Client", "Нет тела запроса");
                return;
            }
            string Arg(string name) => call.ChildNodes.OfType<XmlElement>().FirstOrDefault(e => e.LocalName == name)?.InnerText;
            string result;
            switch(call.LocalName)
            {
            case "UtcNow":
                result = XmlConvert.ToString(DateTime.UtcNow, XmlDateTimeSerializationMode.Utc);
                break;
            case "LandaNexNeedsUpdate":
                var latest = UpdateRoutes.LatestVersion(options);
                result = latest != null && Version.TryParse(Arg("landaNexVersion"), out var version) && version < latest ? "true" : "false";
                break;
            case "LETTER_SendPackage":
            case "PFR_SendLetterPackage":
                var package = Convert.FromBase64String(Arg(call.LocalName == "LETTER_SendPackage" ? "packageContent" : "data") ?? "");
                var positive = package.Length > 0;
                if(positive)
                    lock(store.Sync)
                        store.SoapPackages[Guid.NewGuid().ToString()] = package;
                result = SecurityElement.Escape($"<?xml version=\"1.0\" encoding=\"utf-8\"?><SendPackageResponse xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\"><Positive>{(positive ? "true" : "false")}</Positive>"
                                                + (positive ? "<ExceptionType xsi:nil=\"true\"/><ExceptionMessage xsi:nil=\"true\"/>" : "<ExceptionType>ArgumentException</ExceptionType><ExceptionMessage>Пустой пакет</ExceptionMessage>")
                                                + "</SendPackageResponse>");
                break;
            case "GPR_FindCert":
                var found = FindCertificate(Arg("thumbprint") ?? "");
                if(found == null)
                {
                    Fault(x, "soap:Client", "Нет сертификата " + Arg("thumbprint"));
                    return;
                }
                result = Convert.ToBase64String(found);
                break;
            case "LETTER_GetPackage":
            case "PFR_GetLetterPackage":
            case "GPR_GetPackage":
            case "PFR_GetPackageNew":
                byte[] stored;
                lock(store.Sync)
                    store.SoapPackages.TryGetValue(Arg("packageId") ?? "", out stored);
                if(stored == null)
                {
                    Fault(x, "soap:Client", "Нет пакета " + Arg("packageId"));
                    return;
                }
                result = Convert.ToBase64String(stored);
                break;
            default:
                Fault(x, "soap:Server", "Операция " + call.LocalName + " заменителем сервера не поддерживается");
                return;
            }
            x.ReplyText(Envelope($"<{call.LocalName}Response xmlns=\"{Ns}\"><{call.LocalName}Result>{result}</{call.LocalName}Result></{call.LocalName}Response>"), "text/xml; charset=utf-8");
        }

        // The certificates the stand-in knows: of the organizations, the controlling units and the encryption certificates.
        private byte[] FindCertificate(string thumbprint)
        {
            lock(store.Sync)
                foreach(var token in store.Accounts.SelectMany(a => a.SelectTokens("organizations[*]..rawData"))
                                         .Concat(store.ControllingUnits.SelectTokens("[*].certificates[*].rawData"))
                                         .Concat(store.EncryptionCertificates.SelectTokens("[*].rawData")))
                {
                    var raw = Convert.FromBase64String((string)token);
                    if(string.Equals(new X509Certificate2(raw).Thumbprint, thumbprint.Replace(" ", ""), StringComparison.OrdinalIgnoreCase))
                        return raw;
                }
            return null;
        }

        private static void Fault(Exchange x, string code, string message)
        {
            x.ReplyText(Envelope($"<soap:Fault><faultcode>{code}</faultcode><faultstring>{SecurityElement.Escape(message)}</faultstring></soap:Fault>"), "text/xml; charset=utf-8", 500);
        }

        private static string Envelope(string body)
        {
            return $"<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"{SoapNs}\"><soap:Body>{body}</soap:Body></soap:Envelope>";
        }

        private const string SoapNs = "http://schemas.xmlsoap.org/soap/envelope/";
        private const string Ns = "http://tempuri.org/";
        private readonly Store store;
        private readonly ServerOptions options;
    }
}
