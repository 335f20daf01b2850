// Stands in for the Extern API v1 and v2 (the "DCApiV1" and "DCApiV2" services): sending docflows and transactions,
// reading transactions, the v1 news feed and the v2 format checks. Routes as the clients in KE.API's ExternApiService and
// ExternDocflowServiceV2 list them; {v1} = /extern/v1, {v2} = /extern/v2.
//   GET  {v1}/                                     XML description: links "docflows" and "news"
//   POST {v1}/docflows/{kind}?portalUser=          ExternSendDocflowRequest -> docflow {id, links by transaction type}
//   GET  {v1}/docflows/{kind}/{id}/transactions/{tid}?abonent=&user=&organization=   ExternTransaction
//   POST {v1}/docflows/{kind}/{id}/transactions?...   ExternTransaction -> ExternTransaction
//   GET  {v1}/news?group=&abonent=&user=&from=&to=   the replies made since from (ExternNewsItem[])
//   POST {v2}/{kind}/docflows                     SendDocflowRequest -> Docflow
//   POST {v2}/{kind}/docflows/{id}/transactions   SendTransactionRequest -> Transaction
//   GET  {v2}/{kind}/docflows/{id}/transactions/{tid}   Transaction
//   POST {v2}/{kind}/checks?portalUser=           StartCheckRequest -> CheckTask (completed at once)
//   GET  {v2}/checks/{taskId}                     CheckTask
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

using Newtonsoft.Json.Linq;

namespace ProviderServer
{
    public class ExternApiRoutes
    {
        public ExternApiRoutes(Store store, DocflowFactory factory, string baseUri, ServerOptions options)
        {
            this.options = options;
            this.store = store;
            this.factory = factory;
            this.baseUri = baseUri;
        }

        public void Serve(Exchange x)
        {
            if(x.Segment(1) == "v1")
                ServeV1(x);
            else if(x.Segment(1) == "v2")
                ServeV2(x);
        }

        private void ServeV1(Exchange x)
        {
            if(x.Is("GET", 2))
                x.ReplyText($"<?xml version=\"1.0\" encoding=\"utf-8\"?><service><link rel=\"docflows\" href=\"{baseUri}/extern/v1/docflows\"/><link rel=\"news\" href=\"{baseUri}/extern/v1/news\"/></service>",
                            "application/xml; charset=utf-8");
            else if(x.Is("GET", 3) && x.Segment(2) == "news")
                x.ReplyJson(News(x));
            else if(x.Is("POST", 4) && x.Segment(2) == "docflows")
            {
                var request = (JObject)x.Json();
                var docflow = factory.Create(x.Segment(3), Guid.Parse(x.Arg("portalUser")), Store.Id(request, "abonent"), Store.Id(request, "user"), Store.Id(request, "organization"), (JObject)request["package"]);
                x.ReplyJson(new JObject
                    {
                        ["id"] = Uuid(docflow.Id),
                        ["links"] = new JArray(docflow.Transactions.Select(t => Link(t.Type, TransactionHrefV1(docflow, t))))
                    });
            }
            else if(x.Segment(2) == "docflows" && x.Segment(5) == "transactions")
            {
                var docflow = FindDocflow(x, x.Segment(4));
                if(docflow == null)
                    return;
                if(x.Is("GET", 7))
                {
                    var transaction = FindTransaction(x, docflow, x.Segment(6));
                    if(transaction != null)
                        x.ReplyJson(TransactionV1(docflow, transaction));
                }
                else if(x.Is("POST", 6))
                {
                    var sent = (JObject)x.Json();
                    var transaction = factory.AddTransaction(docflow, PackageOfV1(sent), (string)sent["type"]);
                    x.ReplyJson(TransactionV1(docflow, transaction));
                }
            }
        }

        private void ServeV2(Exchange x)
        {
            var kind = x.Segment(2);
            if(x.Is("GET", 4) && kind == "checks")
            {
                lock(store.Sync)
                    if(store.CheckTasks.TryGetValue(Guid.Parse(x.Segment(3)), out var task))
                    {
                        x.ReplyJson(task);
                        return;
                    }
                x.Fail(404, "Нет проверки " + x.Segment(3));
            }
            else if(x.Is("POST", 4) && x.Segment(3) == "checks")
                x.ReplyJson(StartCheck(kind, (JObject)x.Json()));
            else if(x.Is("POST", 4) && x.Segment(3) == "docflows")
            {
                var request = (JObject)x.Json();
                var account = store.FindAccount(Store.Id(request, "abonent"), Store.Id(request, "user"));
                var docflow = factory.Create(kind, account == null ? Guid.Empty : Store.Id(account, "portalUserId"), Store.Id(request, "abonent"), Store.Id(request, "user"), Store.Id(request, "organization"), (JObject)request["package"]);
                x.ReplyJson(DocflowV2(docflow));
            }
            else if(x.Segment(3) == "docflows" && x.Segment(5) == "transactions")
            {
                var docflow = FindDocflow(x, x.Segment(4));
                if(docflow == null)
                    return;
                if(x.Is("GET", 7))
                {
                    var transaction = FindTransaction(x, docflow, x.Segment(6));
                    if(transaction != null)
                        x.ReplyJson(TransactionV2(docflow, transaction));
                }
                else if(x.Is("POST", 6))
                {
                    var request = (JObject)x.Json();
                    x.ReplyJson(TransactionV2(docflow, factory.AddTransaction(docflow, (JObject)request["package"], null)));
                }
            }
        }

        private JArray News(Exchange x)
        {
            var group = x.Arg("group");
            var abonent = Guid.Parse(x.Arg("abonent"));
            var user = Guid.Parse(x.Arg("user"));
            var from = ParseDate(x.Arg("from")) ?? DateTime.MinValue;
            var to = ParseDate(x.Arg("to")) ?? DateTime.MaxValue;
            var news = new JArray();
            lock(store.Sync)
                foreach(var docflow in store.Docflows.Where(d => d.AbonentId == abonent && d.UserId == user && GroupOf(d.Kind) == group))
                    foreach(var transaction in docflow.Transactions.Where(t => t.FromServer && t.Date >= from && t.Date < to))
                        news.Add(new JObject
                            {
                                ["docflowInfo"] = new JObject {["id"] = Uuid(docflow.Id), ["type"] = docflow.Kind},
                                ["transactionInfo"] = new JObject {["id"] = Uuid(transaction.Id), ["type"] = transaction.Type},
                                ["organization"] = Uuid(docflow.OrganizationId),
                                ["date"] = transaction.Date,
                                ["approximateSize"] = transaction.Documents.Sum(d => (long)(store.GetContent(d.ContentId)?.Length ?? 0))
                            });
            return news;
        }

        private static string GroupOf(string kind)
        {
            switch(kind)
            {
            case "Stat": case "stat-report": return "Stat";
            case "Ion": case "fns-ion-report": return "Ion534";
            default: return "Friendly";
            }
        }

        private JObject StartCheck(string kind, JObject request)
        {
            var id = Guid.NewGuid();
            var documents = new JArray();
            foreach(var item in request["documents"] ?? new JArray())
            {
                var content = item["rawContent"] == null ? null : Convert.FromBase64String((string)item["rawContent"]);
                var check = ContentChecker.Check(content, (string)item["filename"], options, (string)item["compressionType"], (string)item["encryptionType"]);
                var logs = new JArray(check.Errors.Select(e => new JObject {["level"] = "error", ["message"] = e, ["source"] = (string)item["filename"]})
                                          .Concat(check.Warnings.Select(w => new JObject {["level"] = "warning", ["message"] = w, ["source"] = (string)item["filename"]})));
                var document = new JObject
                    {
                        ["id"] = item["id"],
                        ["type"] = item["type"],
                        ["filename"] = item["filename"],
                        ["protocols"] = new JArray(new JObject {["type"] = "format", ["errors"] = check.Errors.Count, ["warnings"] = check.Warnings.Count, ["logs"] = logs})
                    };
                if(content != null)
                    document["contentLink"] = Link("content", baseUri + "/contents/" + store.PutContent(content));
                documents.Add(document);
            }
            var task = new JObject
                {
                    ["id"] = id,
                    ["state"] = "urn:check:completed",
                    ["docflowType"] = (string)request["docflowType"] ?? kind,
                    ["taskLinkHref"] = baseUri + "/extern/v2/checks/" + id,
                    ["result"] = new JObject {["documents"] = documents}
                };
            lock(store.Sync)
                store.CheckTasks[id] = task;
            return task;
        }

        private DocflowRecord FindDocflow(Exchange x, string id)
        {
            var docflow = Guid.TryParse(id, out var docflowId) ? store.FindDocflow(docflowId) : null;
            if(docflow == null)
                x.Fail(404, "Нет документооборота " + id);
            return docflow;
        }

        private static TransactionRecord FindTransaction(Exchange x, DocflowRecord docflow, string id)
        {
            var transaction = docflow.Transactions.FirstOrDefault(t => t.Id.ToString() == id);
            if(transaction == null)
                x.Fail(404, "Нет транзакции " + id);
            return transaction;
        }

        private string TransactionHrefV1(DocflowRecord docflow, TransactionRecord transaction)
        {
            return $"{baseUri}/extern/v1/docflows/{docflow.Kind}/{docflow.Id}/transactions/{transaction.Id}?abonent={docflow.AbonentId}&user={docflow.UserId}&organization={docflow.OrganizationId}";
        }

        private JObject TransactionV1(DocflowRecord docflow, TransactionRecord transaction)
        {
            // Every read of a transaction gives each signature a newly generated id in this stub,
            // so one signature's id changes from read to read. A real service would keep one id
            // per signature.
            return new JObject
                {
                    ["id"] = Uuid(transaction.Id),
                    ["type"] = transaction.Type,
                    ["date"] = transaction.Date,
                    ["docflow"] = Uuid(docflow.Id),
                    ["abonent"] = Uuid(docflow.AbonentId),
                    ["user"] = Uuid(docflow.UserId),
                    ["organization"] = Uuid(docflow.OrganizationId),
                    ["documents"] = new JArray(transaction.Documents.Select(d => new JObject
                        {
                            ["id"] = Uuid(d.Id),
                            ["type"] = d.Type,
                            ["filename"] = d.Filename,
                            ["content"] = new JObject {["data"] = store.GetContent(d.ContentId), ["contentType"] = d.ContentType, ["compression"] = d.Compression, ["encryption"] = d.Encryption},
                            ["signatures"] = new JArray(d.Signatures.Select(s => new JObject {["id"] = Uuid(Guid.NewGuid()), ["signerType"] = s.Key, ["data"] = store.GetContent(s.Value)}))
                        })),
                    ["links"] = new JArray(Link("self", TransactionHrefV1(docflow, transaction)))
                };
        }

        // A v1 transaction as sent becomes the package shape the docflow factory reads.
        private static JObject PackageOfV1(JObject transaction)
        {
            var package = new JObject {["transactionType"] = transaction["type"], ["documents"] = new JArray(), ["signatures"] = new JArray()};
            foreach(var document in transaction["documents"] ?? new JArray())
            {
                var id = (string)document["id"]?["guidValue"] ?? Guid.NewGuid().ToString();
                ((JArray)package["documents"]).Add(new JObject
                    {
                        ["id"] = id, ["type"] = document["type"], ["filename"] = document["filename"], ["rawContent"] = document["content"]?["data"],
                        ["contentType"] = document["content"]?["contentType"], ["compressionType"] = document["content"]?["compression"], ["encryptionType"] = document["content"]?["encryption"]
                    });
                foreach(var signature in document["signatures"] ?? new JArray())
                    ((JArray)package["signatures"]).Add(new JObject {["documentId"] = id, ["type"] = signature["signerType"], ["contentBytes"] = signature["data"]});
            }
            return package;
        }

        private JObject DocflowV2(DocflowRecord docflow)
        {
            return new JObject
                {
                    ["id"] = docflow.Id,
                    ["organizationId"] = docflow.OrganizationId,
                    ["type"] = docflow.Kind,
                    ["transactions"] = new JArray(docflow.Transactions.Select(t => TransactionV2(docflow, t)))
                };
        }

        private JObject TransactionV2(DocflowRecord docflow, TransactionRecord transaction)
        {
            return new JObject
                {
                    ["id"] = transaction.Id,
                    ["docflowId"] = docflow.Id,
                    ["type"] = transaction.Type,
                    ["creationDate"] = transaction.Date,
                    ["documents"] = new JArray(transaction.Documents.Select(d => new JObject
                        {
                            ["id"] = d.Id,
                            ["type"] = d.Type,
                            ["filename"] = d.Filename,
                            ["contentType"] = d.ContentType,
                            ["encrypted"] = d.Encryption != "None",
                            ["compression"] = d.Compression,
                            ["contentLink"] = d.ContentId == null ? null : Link("content", baseUri + "/contents/" + d.ContentId),
                            ["signatures"] = new JArray(d.Signatures.Select(s => new JObject {["signer"] = s.Key, ["contentLink"] = Link("content", baseUri + "/contents/" + s.Value)}))
                        })),
                    ["links"] = new JArray(Link("self", $"{baseUri}/extern/v2/{docflow.Kind}/docflows/{docflow.Id}/transactions/{transaction.Id}"))
                };
        }

        public static DateTime? ParseDate(string text)
        {
            return string.IsNullOrEmpty(text) ? (DateTime?)null : DateTime.Parse(text, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind).ToUniversalTime();
        }

        private static JObject Uuid(Guid id) => new JObject {["guidValue"] = id};

        public static JObject Link(string rel, string href) => new JObject {["rel"] = rel, ["href"] = href};

        private readonly Store store;
        private readonly DocflowFactory factory;
        private readonly string baseUri;
        private readonly ServerOptions options;
    }
}
