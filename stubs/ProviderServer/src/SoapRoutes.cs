// Stands in for the legacy KEWebService (SOAP 1.1, document/literal wrapped, namespace http://tempuri.org/), the
// operations listed at the top of LandaNex.Core's KEWebServiceProxy. It answers the time and the update question, finds the
// certificates it knows by thumbprint, keeps the letter packages it is sent (TelnoVik.GARLENOR.Channel's format 4) and answers each letter with
// a package of its own — a confirmation (letters) or an acknowledgement (letters to the fund) with the letter's time of
// arrival; the news (RequestInformation2, the fund's news and letter news) list those packages, which are given back by
// id; the warrant info tells from the organizations and certificates it knows whether a signer needs a warrant.
// ExchangePackage (TelnoVik.GARLENOR.Channel's format 3, whose description the client signs and encrypts through CryptoAPI and checks the
// signature of in the answer) answers with a fault. A request it can't read gets a fault too.
//   POST /soap/KEWebService.asmx
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Xml;

using Newtonsoft.Json.Linq;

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
            try
            {
                Dispatch(x);
            }
            catch(Exception e) when(!x.Replied && (e is FormatException || e is XmlException || e is ArgumentException))
            {
                Fault(x, "soap:Client", e.Message);
            }
        }

        private void Dispatch(Exchange x)
        {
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
                var pfr = call.LocalName == "PFR_SendLetterPackage";
                // A missing orgId makes Guid.Parse throw ArgumentNullException, an
                // ArgumentException, so the caller gets a soap:Client fault.
                var error = Receive(Convert.FromBase64String(Arg(pfr ? "data" : "packageContent") ?? ""), pfr ? Guid.Parse(Arg("orgId")) : Guid.Empty, x.Request.Headers[UserAtAbonentHeader]);
                result = Escape("<?xml version=\"1.0\" encoding=\"utf-8\"?><SendPackageResponse xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\"><Positive>" + (error == null ? "true" : "false") + "</Positive>"
                                + (error == null ? "<ExceptionType xsi:nil=\"true\"/><ExceptionMessage xsi:nil=\"true\"/>" : "<ExceptionType>FormatException</ExceptionType><ExceptionMessage>" + Escape(error) + "</ExceptionMessage>")
                                + "</SendPackageResponse>");
                break;
            case "RequestInformation2":
                result = News(Arg("infoType"), Arg("request"), x.Request.Headers[UserAtAbonentHeader]);
                if(result == null)
                {
                    Fault(x, "soap:Client", "Неизвестный вид новостей " + Arg("infoType"));
                    return;
                }
                break;
            case "PFR_GetDCNewsForOrganizationsNew":
            case "PFR_GetLetterDCNewsForOrganizations":
                result = PfrNews(Arg("request"), call.LocalName == "PFR_GetLetterDCNewsForOrganizations");
                break;
            case "FNS534_GetWarrantInfo":
                result = WarrantInfo(Convert.FromBase64String(Arg("reportDescription") ?? ""), Arg("certThumbprint") ?? "");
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
                var orgId = Arg("orgId");
                LegacyPackage stored;
                lock(store.Sync)
                    stored = store.LegacyPackages.FirstOrDefault(p => Guid.TryParse(Arg("packageId"), out var id) && p.Id == id && (orgId == null || p.OrganizationId == Guid.Parse(orgId)));
                if(stored == null)
                {
                    Fault(x, "soap:Client", "Нет пакета " + Arg("packageId"));
                    return;
                }
                result = Convert.ToBase64String(stored.Content);
                break;
            default:
                // Every operation not listed above, ExchangePackage among them, gets a soap:Server
                // fault instead of an answer.
                Fault(x, "soap:Server", "Операция " + call.LocalName + " заменителем сервера не поддерживается");
                return;
            }
            x.ReplyText(Envelope($"<{call.LocalName}Response xmlns=\"{Ns}\"><{call.LocalName}Result>{result}</{call.LocalName}Result></{call.LocalName}Response>"), "text/xml; charset=utf-8");
        }

        // Keeps a sent package and, for a letter, makes the reply the letter's recipient side sends: null, or why the
        // package is refused.
        private string Receive(byte[] content, Guid organizationId, string userAtAbonent)
        {
            LegacyPackage sent;
            try
            {
                sent = LegacyPackage.Read(content);
            }
            catch(Exception e) when(e is InvalidDataException || e is FormatException || e is XmlException)
            {
                return "Пакет не читается: " + e.Message;
            }
            var arrival = DateTime.UtcNow;
            sent.OrganizationId = organizationId;
            sent.UserAtAbonent = userAtAbonent;
            sent.Date = arrival;
            var packages = new List<LegacyPackage> {sent};
            if(sent.TransactionType == "letter")
                packages.Add(new LegacyPackage
                    {
                        DcType = sent.DcType, DcId = sent.DcId, OrganizationId = organizationId, UserAtAbonent = userAtAbonent, Date = arrival.AddSeconds(1),
                        TransactionType = organizationId == Guid.Empty ? "confirmation" : "letterAcknowledgement",
                        Content = organizationId == Guid.Empty
                                      ? LegacyPackage.Write(sent.DcType, sent.DcId, "confirmation", "confirmation", "plain866",
                                                            Encoding.GetEncoding(866).GetBytes($"Письмо {sent.DcId} получено {arrival:dd.MM.yyyy HH:mm:ss} UTC, пакет {content.Length} байт."))
                                      : LegacyPackage.Write(sent.DcType, sent.DcId, "letterAcknowledgement", "letterAcknowledgement", "xml",
                                                            Encoding.UTF8.GetBytes($"<?xml version=\"1.0\" encoding=\"utf-8\"?><подтверждениеПолучения><идентификаторПисьма>{sent.DcId}</идентификаторПисьма><датаВремяПолучения>{Time(arrival)}</датаВремяПолучения></подтверждениеПолучения>"))
                    });
            lock(store.Sync)
                store.LegacyPackages.AddRange(packages);
            return null;
        }

        // RequestNewsLog -> ResponseNewsLog (LandaNex.Core's Data/DocumentCirculations): the packages of the caller's letters
        // ("letterDCNews") or FNS reports ("allFnsReportDCNews") in the time window, the earliest first, at most the number asked.
        private string News(string infoType, string request, string userAtAbonent)
        {
            var fnsTypes = new[] {"Mns705Report", "FnsGprReport"};
            if(infoType != "letterDCNews" && infoType != "allFnsReportDCNews")
                return null;
            var document = new XmlDocument();
            document.LoadXml(request ?? "");
            DateTime Date(string name) => XmlConvert.ToDateTime(document.DocumentElement[name]?.InnerText ?? throw new FormatException("В запросе нет " + name), XmlDateTimeSerializationMode.RoundtripKind);
            var from = Date("NotLessThanUtcDateTime");
            var to = Date("NotGreaterThanUtcDateTime");
            var max = int.Parse(document.DocumentElement["MaxNumberOfNewsInResponse"]?.InnerText ?? "0");
            List<LegacyPackage> found;
            lock(store.Sync)
                found = store.LegacyPackages.Where(p => p.OrganizationId == Guid.Empty && fnsTypes.Contains(p.DcType) == (infoType == "allFnsReportDCNews")
                                                        && (userAtAbonent == null || p.UserAtAbonent == userAtAbonent) && p.Date >= from && p.Date <= to)
                                            .OrderBy(p => p.Date).ToList();
            var events = new StringBuilder();
            foreach(var p in found.Take(max))
                events.Append($"<DCEvent><Id>{p.Id}</Id><DcId>{p.DcId}</DcId><UtcDateTime>{Time(p.Date)}</UtcDateTime><ApproximatePackageSize>{p.Content.Length}</ApproximatePackageSize>"
                              + $"<TransactionTypeName>{Escape(p.TransactionType)}</TransactionTypeName><DcType>{Escape(p.DcType)}</DcType><ControlOrgCode xsi:nil=\"true\"/></DCEvent>");
            return Escape($"<?xml version=\"1.0\" encoding=\"utf-8\"?><Response xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\"><NoNewsRemained>{(found.Count <= max ? "true" : "false")}</NoNewsRemained><DcEvents>{events}</DcEvents></Response>");
        }

        // EventsSelectionRequest -> SelectedEvents (LandaNex.Core's PFRReport/News): for each organization asked, the packages of
        // its letters to and from the fund (letters) or its fund reports since the time given, by docflow.
        private string PfrNews(string request, bool letters)
        {
            var document = new XmlDocument();
            document.LoadXml(request ?? "");
            var organizations = new StringBuilder();
            foreach(XmlElement asked in document.GetElementsByTagName("OrganizationEventRequest"))
            {
                var organizationId = Guid.Parse(asked["OrganizationId"]?.InnerText ?? "");
                var from = XmlConvert.ToDateTime(asked["FromUTCDateTime"]?.InnerText ?? "0001-01-01T00:00:00Z", XmlDateTimeSerializationMode.RoundtripKind);
                List<LegacyPackage> found;
                lock(store.Sync)
                    found = store.LegacyPackages.Where(p => p.OrganizationId == organizationId && (p.DcType == "PFRReport") != letters && p.Date >= from).OrderBy(p => p.Date).ToList();
                organizations.Append($"<OrganizationEvent><OrganizationId>{organizationId}</OrganizationId><Success>true</Success><DCEvents>");
                foreach(var docflow in found.GroupBy(p => p.DcId))
                {
                    var (user, abonent) = UserAndAbonent(docflow.First().UserAtAbonent);
                    organizations.Append($"<DCEvent><AbonId>{abonent}</AbonId><UserId>{user}</UserId><OrgId>{organizationId}</OrgId><DCId>{docflow.Key}</DCId><DCType>{Escape(docflow.First().DcType)}</DCType><TransactionEvents>");
                    foreach(var p in docflow)
                        organizations.Append($"<TransactionEvent><TransactionId>{p.Id}</TransactionId><TransactionType>{Escape(p.TransactionType)}</TransactionType><UtcDateTime>{Time(p.Date)}</UtcDateTime>"
                                             + $"<TotalSizeOfDocumentsAndSignaturesInBytes>{p.Content.Length}</TotalSizeOfDocumentsAndSignaturesInBytes></TransactionEvent>");
                    organizations.Append("</TransactionEvents></DCEvent>");
                }
                organizations.Append("</DCEvents></OrganizationEvent>");
            }
            return Escape($"<?xml version=\"1.0\" encoding=\"utf-8\"?><SelectedEvents><OrganizationEvents>{organizations}</OrganizationEvents></SelectedEvents>");
        }

        private static (Guid User, Guid Abonent) UserAndAbonent(string userAtAbonent)
        {
            var ids = (userAtAbonent ?? "").Split('@');
            return (ids.Length == 2 && Guid.TryParse(ids[0], out var user) ? user : Guid.Empty, ids.Length == 2 && Guid.TryParse(ids[1], out var abonent) ? abonent : Guid.Empty);
        }

        // The report description (TelnoVik.GARLENOR.DocumentCirculationsDescription's Format4ReportDescription, fields as elements: inn, kpp ...) names the organization;
        // its own certificate signs without a warrant, any other known one needs the warrant the stand-in last received
        // for the organization (a warrant document of its docflows).
        private string WarrantInfo(byte[] reportDescription, string thumbprint)
        {
            var description = new XmlDocument();
            description.Load(new MemoryStream(reportDescription));
            string Field(string name) => description.DocumentElement?.SelectSingleNode($"//*[translate(local-name(), 'INNKP', 'innkp')='{name}']")?.InnerText;
            var inn = Field("inn");
            var kpp = Field("kpp");
            var certificate = FindCertificate(thumbprint);
            JObject organization;
            lock(store.Sync)
                organization = store.Accounts.SelectMany(a => a["organizations"].Cast<JObject>())
                                    .FirstOrDefault(o => (string)o["inn"] == inn && (string.IsNullOrEmpty(kpp) || (string)o["kpp"] == kpp));
            string flag, warrant = null, message = null;
            if(certificate == null || organization == null)
            {
                flag = "UserDecides";
                message = certificate == null ? "Сертификат " + thumbprint + " не найден на сервере." : $"Организация ИНН {inn} КПП {kpp} не найдена на сервере.";
            }
            else if(organization.SelectTokens("..rawData").Any(t => (string)t == Convert.ToBase64String(certificate)))
                flag = "No";
            else
            {
                flag = "Yes";
                lock(store.Sync)
                    warrant = store.Docflows.Where(d => d.OrganizationId == Store.Id(organization, "id")).OrderByDescending(d => d.SendDateTime)
                                   .SelectMany(d => d.Transactions.SelectMany(t => t.Documents)).Where(d => d.Type != null && d.Type.Contains("warrant"))
                                   .Select(d => store.GetContent(d.ContentId)).Where(c => c != null).Select(Convert.ToBase64String).FirstOrDefault();
            }
            return Escape("<?xml version=\"1.0\" encoding=\"utf-8\"?><WarrantInfo xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\">"
                          + $"<NeedWarrantFlag>{flag}</NeedWarrantFlag>"
                          + (warrant == null ? "<Warrant xsi:nil=\"true\"/>" : $"<Warrant>{warrant}</Warrant>")
                          + (message == null ? "<ErrorMessage xsi:nil=\"true\"/>" : $"<ErrorMessage>{Escape(message)}</ErrorMessage>")
                          + "</WarrantInfo>");
        }

        private static string Time(DateTime utc) => XmlConvert.ToString(utc, XmlDateTimeSerializationMode.Utc);

        private static string Escape(string text) => SecurityElement.Escape(text ?? "");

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
            x.ReplyText(Envelope($"<soap:Fault><faultcode>{code}</faultcode><faultstring>{Escape(message)}</faultstring></soap:Fault>"), "text/xml; charset=utf-8", 500);
        }

        private static string Envelope(string body)
        {
            return $"<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"{SoapNs}\"><soap:Body>{body}</soap:Body></soap:Envelope>";
        }

        private const string UserAtAbonentHeader = "X-Kontur-Extern-UA";
        private const string SoapNs = "http://schemas.xmlsoap.org/soap/envelope/";
        private const string Ns = "http://tempuri.org/";
        private readonly Store store;
        private readonly ServerOptions options;
    }
}
