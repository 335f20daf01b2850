// Stands in for the provider's docflow processing: a sent report (an ExternPackage of either Extern API) becomes a
// docflow whose replies — date confirmation, receipt and acceptance protocol — are made from the report it got and its
// time of arrival, signed by the server's certificate and encrypted to the certificate of the docflow's organization.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security;
using System.Security.Cryptography.X509Certificates;
using System.Text;

using Newtonsoft.Json.Linq;

namespace ProviderServer
{
    /// <summary>
    /// Turns a sent package into a docflow. It reads the package into a transaction, keeping the
    /// bytes in the Store and only content ids in the records. It takes the first document whose
    /// type names neither a warrant nor an attachment as the report and checks it with
    /// ContentChecker. From that check it adds a date-confirmation document to the sent
    /// transaction, then receipt and protocol transactions dated one and two seconds after arrival.
    /// Each generated reply is XML, signed when Cms.Sign gives a signature and encrypted when the
    /// account's organization has a certificate. NamesOf maps both API spellings of a kind to type
    /// names and derives names for unknown kinds from the lowercased kind, while AddTransaction
    /// appends later client packages under the store's lock and touches the docflow.
    /// </summary>
    public class DocflowFactory
    {
        public DocflowFactory(Store store, ServerOptions options)
        {
            this.store = store;
            this.options = options;
        }

        // kind: the v1 ExternDocFlowEnum name or the v2 kind; package: ExternPackage JSON (camelCase).
        public DocflowRecord Create(string kind, Guid portalUserId, Guid abonentId, Guid userId, Guid organizationId, JObject package)
        {
            var arrival = DateTime.UtcNow;
            var names = NamesOf(kind);
            var docflow = new DocflowRecord
                {
                    // The id the client gave its docflow (the package's DcId), else a new one.
                    Id = Guid.TryParse((string)package?["dcId"], out var dcId) && dcId != Guid.Empty ? dcId : Guid.NewGuid(),
                    Kind = kind,
                    LandaNexType = names.LandaNexType,
                    PortalUserId = portalUserId,
                    AbonentId = abonentId,
                    UserId = userId,
                    OrganizationId = organizationId,
                    SendDateTime = arrival
                };
            var sent = ReadTransaction(package, names.SentTransaction, arrival);
            docflow.Transactions.Add(sent);
            var report = sent.Documents.FirstOrDefault(d => d.Type == null || !(d.Type.Contains("warrant") || d.Type.Contains("attachment"))) ?? sent.Documents.FirstOrDefault();
            var check = ContentChecker.Check(report == null ? null : store.GetContent(report.ContentId), report?.Filename, options, report?.Compression, report?.Encryption);
            var reportName = report?.Filename ?? "";
            var arrivalText = arrival.ToString("yyyy-MM-ddTHH:mm:ss") + "Z";
            var recipient = RecipientOf(abonentId, userId, organizationId);
            // The date confirmation (КНД 1166002): the local time the report came, the inspection its file id names as the
            // recipient (NO_NDS_7702_7701_...: 7702) and the report's file name without extension.
            var local = arrival.ToLocalTime();
            var fileName = check.FileId ?? System.IO.Path.GetFileNameWithoutExtension(reportName);
            var inspection = System.Text.RegularExpressions.Regex.Match(fileName, @"_(\d{4})_\d{4}_").Groups[1].Value;
            sent.Documents.Add(Generated(names.Prefix + "-date-confirmation", "ПодтверждениеДаты", recipient,
                                         $"<Файл ИдФайл=\"{docflow.Id}\"><Документ КНД=\"1166002\"><СвПолДок><ОтпрНО КодНО=\"{inspection}\"/></СвПолДок>"
                                         + $"<СведПодтв ДатаОтпр=\"{local:dd.MM.yyyy}\" ВремяОтпр=\"{local:HH.mm.ss}\"><СведОтпрФайл ИмяПостФайла=\"{Esc(fileName)}\"/></СведПодтв></Документ></Файл>"));
            docflow.Transactions.Add(Reply(names.ReceiptTransaction, names.ReceiptDocument ?? names.Prefix + "-receipt", arrival.AddSeconds(1), recipient,
                                           $"<Квитанция ИмяФайла=\"{Esc(reportName)}\" ДатаПолучения=\"{arrivalText}\" Результат=\"{(check.Errors.Count == 0 ? "принят" : "не принят")}\"/>"));
            var positive = check.Errors.Count == 0;
            var protocol = new StringBuilder($"<Протокол ИмяФайла=\"{Esc(reportName)}\" ДатаПолучения=\"{arrivalText}\" Результат=\"{(positive ? "положительный" : "отрицательный")}\">");
            foreach(var error in check.Errors)
                protocol.Append("<Ошибка>").Append(Esc(error)).Append("</Ошибка>");
            foreach(var warning in check.Warnings)
                protocol.Append("<Предупреждение>").Append(Esc(warning)).Append("</Предупреждение>");
            protocol.Append("</Протокол>");
            var suffix = positive ? "positive" : "negative";
            var protocolNames = (positive ? names.PositiveProtocol : names.NegativeProtocol) ?? new[] {names.ProtocolTransaction + suffix, names.ProtocolDocument + suffix};
            docflow.Transactions.Add(Reply(protocolNames[0], protocolNames[1], arrival.AddSeconds(2), recipient, protocol.ToString()));
            // The replies come after the send, as on the real server: the docflow changed with its last one.
            docflow.LastChange = docflow.Transactions.Last().Date;
            return store.AddDocflow(docflow);
        }

        // Transactions the client sends later (receipts of the abonent, letters ...) are kept as they come.
        public TransactionRecord AddTransaction(DocflowRecord docflow, JObject package, string type)
        {
            var transaction = ReadTransaction(package, type, DateTime.UtcNow);
            lock(store.Sync)
                docflow.Transactions.Add(transaction);
            store.Touch(docflow);
            return transaction;
        }

        private TransactionRecord ReadTransaction(JObject package, string defaultType, DateTime date)
        {
            var transaction = new TransactionRecord
                {
                    Type = (string)package?["transactionType"] ?? (string)package?["transactionName"] ?? defaultType,
                    Date = date
                };
            if(Guid.TryParse((string)package?["transactionId"], out var transactionId))
                transaction.Id = transactionId;
            foreach(var item in package?["documents"] ?? new JArray())
            {
                var content = item["rawContent"] == null ? null : Convert.FromBase64String((string)item["rawContent"]);
                var document = new DocumentRecord
                    {
                        Id = Guid.TryParse((string)item["id"], out var id) ? id : Guid.NewGuid(),
                        Type = (string)item["type"],
                        Filename = (string)item["filename"],
                        ContentType = (string)item["contentType"],
                        Compression = (string)item["compressionType"] ?? "None",
                        Encryption = (string)item["encryptionType"] ?? "None",
                        ContentId = content == null ? null : store.PutContent(content)
                    };
                if((bool?)item["isContentLink"] == true && content != null)
                    document.ContentId = ContentIdOf(Encoding.UTF8.GetString(content)) ?? document.ContentId;
                transaction.Documents.Add(document);
            }
            foreach(var item in package?["signatures"] ?? new JArray())
            {
                var document = transaction.Documents.FirstOrDefault(d => d.Id.ToString() == (string)item["documentId"]);
                if(document != null && item["contentBytes"] != null)
                    document.Signatures.Add(new KeyValuePair<string, string>((string)item["type"] ?? "Organization",
                                                                             store.PutContent(Convert.FromBase64String((string)item["contentBytes"]))));
            }
            return transaction;
        }

        // A content link names the stand-in's content or drive address: .../contents/{id}.
        public static string ContentIdOf(string uri)
        {
            var i = uri.LastIndexOf("/contents/", StringComparison.Ordinal);
            return i < 0 ? null : uri.Substring(i + "/contents/".Length).Trim();
        }

        private TransactionRecord Reply(string transactionType, string documentSuffix, DateTime date, X509Certificate2 recipient, string xml)
        {
            var transaction = new TransactionRecord {Type = transactionType, Date = date, FromServer = true};
            transaction.Documents.Add(Generated(documentSuffix, documentSuffix, recipient, xml));
            return transaction;
        }

        private DocumentRecord Generated(string documentSuffix, string filename, X509Certificate2 recipient, string xml)
        {
            var content = Encoding.UTF8.GetBytes("<?xml version=\"1.0\" encoding=\"utf-8\"?>" + xml);
            var document = new DocumentRecord
                {
                    Type = "urn:document:" + documentSuffix,
                    Filename = filename + ".xml",
                    ContentType = "application/xml",
                    Encryption = recipient == null ? "None" : "GostCipher",
                    ContentId = store.PutContent(recipient == null ? content : Cms.Encrypt(content, recipient))
                };
            var signature = Cms.Sign(content, options);
            if(signature != null)
                document.Signatures.Add(new KeyValuePair<string, string>(ServerSigner, store.PutContent(signature)));
            return document;
        }

        // The certificate of the docflow's organization, which its replies are encrypted to; null when none is known.
        private X509Certificate2 RecipientOf(Guid abonentId, Guid userId, Guid organizationId)
        {
            var account = store.FindAccount(abonentId, userId);
            var rawData = account == null ? null : (string)Store.FindOrganization(account, organizationId)?["certificate"]?["rawData"];
            return rawData == null ? null : new X509Certificate2(Convert.FromBase64String(rawData));
        }

        // The server's signer as the Extern API names it (ExternSignerEnum): the provider, a party to the docflow.
        private const string ServerSigner = "CounterParty";

        private static string Esc(string text) => SecurityElement.Escape(text ?? "");

        public class Names
        {
            public string LandaNexType;
            public string Prefix;
            public string SentTransaction;
            public string ReceiptTransaction;
            public string ProtocolTransaction;
            public string ProtocolDocument;
            public string ReceiptDocument;                        // else Prefix + "-receipt"
            public string[] PositiveProtocol, NegativeProtocol;   // transaction and document type, else ProtocolTransaction/ProtocolDocument + positive/negative
        }

        public static Names NamesOf(string kind)
        {
            switch(kind)
            {
            case "Fns534Report":
            case "fns534-report":
                return new Names {LandaNexType = "Fns534Report", Prefix = "report534", SentTransaction = "urn:transaction:report534-report", ReceiptTransaction = "urn:transaction:report534-receipt-report-cu",
                                  ProtocolTransaction = "urn:transaction:report534-acceptance-result-", ProtocolDocument = "report534-acceptance-result-"};
            case "Stat":
            case "stat-report":
                return new Names {LandaNexType = "StatReport", Prefix = "statreport", SentTransaction = "urn:transaction:statreport-report", ReceiptTransaction = "urn:transaction:statreport-receipt-report-cu",
                                  ProtocolTransaction = "urn:transaction:statreport-protocol-", ProtocolDocument = "statreport-protocol-"};
            case "Ion":
            case "fns-ion-report":
                return new Names {LandaNexType = "Fns534Ion", Prefix = "ion534", SentTransaction = "urn:transaction:ion534-request", ReceiptTransaction = "urn:transaction:ion534-receipt-request-cu",
                                  ProtocolTransaction = "urn:transaction:ion534-acceptance-result-", ProtocolDocument = "ion534-acceptance-result-"};
            case "pfr-report":
            case "PFRReport":
                return new Names {LandaNexType = "PfrReport", Prefix = "pfr-report", SentTransaction = "urn:transaction:pfr-report", ReceiptTransaction = "urn:transaction:pfr-report-report-acknowledgement",
                                  ReceiptDocument = "pfr-report-acknowledgement-v2", PositiveProtocol = new[] {"urn:transaction:pfr-report-protocol-positive", "pfr-report-protocol-check"},
                                  NegativeProtocol = new[] {"urn:transaction:pfr-report-decline-notice", "pfr-report-decline-notice"}};
            case "sfr-report":
            case "Sfr":
                return new Names {LandaNexType = "SfrReport", Prefix = "sfr-report", SentTransaction = "urn:transaction:sfr-report", ReceiptTransaction = "urn:transaction:sfr-report-report-acknowledgement",
                                  ReceiptDocument = "sfr-report-acknowledgement", PositiveProtocol = new[] {"urn:transaction:sfr-report-protocol-positive", "sfr-report-protocol-check"},
                                  NegativeProtocol = new[] {"urn:transaction:sfr-report-decline-notice", "sfr-report-decline-notice"}};
            default:
                var prefix = kind.ToLowerInvariant();
                return new Names {LandaNexType = LandaNexTypeOf(kind), Prefix = prefix, SentTransaction = "urn:transaction:" + prefix, ReceiptTransaction = "urn:transaction:" + prefix + "-receipt",
                                  ProtocolTransaction = "urn:transaction:" + prefix + "-protocol-", ProtocolDocument = prefix + "-protocol-"};
            }
        }

        private static string LandaNexTypeOf(string kind)
        {
            switch(kind)
            {
            case "fns534-submission": case "EdokFNS534SVPr": return "Fns534Submission";
            case "pfr-report": case "PFRReport": return "PfrReport";
            case "sfr-report": case "Sfr": return "SfrReport";
            case "fss4-report": case "FSSReport": return "FssReport";
            case "EdoServPfr": return "PfrLetter";
            default: return kind;
            }
        }

        private readonly Store store;
        private readonly ServerOptions options;
    }
}
