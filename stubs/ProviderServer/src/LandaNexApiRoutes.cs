// Stands in for the LandaNex API (the routes listed at the top of Kontur.LandaNex.Api.Client's LandaNexApiClient.cs),
// answering from the accounts it was started with and the docflows, checks and print tasks it keeps.
using System;
using System.Collections.Generic;
using System.Linq;

using Newtonsoft.Json.Linq;

namespace ProviderServer
{
    public class LandaNexApiRoutes
    {
        public LandaNexApiRoutes(Store store, string baseUri, ServerOptions options)
        {
            this.store = store;
            this.baseUri = baseUri;
            this.options = options;
        }

        public void Serve(Exchange x)
        {
            if(x.Is("GET", 1))
            {
                x.ReplyJson(new JObject {["links"] = new JArray(ExternApiRoutes.Link("v1", "v1/"))});
                return;
            }
            if(x.Segment(1) != "v1")
                return;
            switch(x.Segment(2))
            {
            case "accounts":
                if(x.Is("GET", 3))
                    lock(store.Sync)
                        x.ReplyJson(new JObject {["accounts"] = new JArray(store.AccountsOfSession(x))});
                else if(x.Is("POST", 3))
                    x.ReplyJson(store.AddAccount((JObject)x.Json()));
                else
                    ServeAccount(x);
                break;
            case "controlling-units":
                if(x.Is("GET", 4))
                {
                    var unit = store.ControllingUnits.FirstOrDefault(u => (string)u["code"] == x.Segment(3));
                    if(unit == null)
                        x.Fail(404, "Нет контролирующего органа " + x.Segment(3));
                    else
                        x.ReplyJson(unit);
                }
                else if(x.Is("GET", 3))
                {
                    var type = x.Arg("type");
                    var search = x.Arg("search") ?? "";
                    var withCertificates = x.Arg("withCertificates") == "true";
                    x.ReplyJson(new JArray(store.ControllingUnits.Cast<JObject>()
                                                .Where(u => (type == null || (string)u["type"] == type) && ((string)u["code"] + " " + (string)u["name"]).IndexOf(search, StringComparison.OrdinalIgnoreCase) >= 0)
                                                .Select(u =>
                                                    {
                                                        var copy = (JObject)u.DeepClone();
                                                        if(!withCertificates)
                                                            copy.Remove("certificates");
                                                        return copy;
                                                    })));
                }
                break;
            case "external-services":
                if(x.Is("GET", 4))
                {
                    var address = ExternalService(x.Segment(3));
                    if(address == null)
                        x.Fail(404, "Нет внешнего сервиса " + x.Segment(3));
                    else
                        x.ReplyJson(new JValue(address));
                }
                break;
            case "landanex-web-editor-timeouts":
                var timeouts = new JArray("00:00:01", "00:00:05", "00:00:30");
                x.ReplyJson(new JObject {["taskDataGettingExceptionTimeouts"] = timeouts, ["clientExceptionTimeouts"] = timeouts, ["serviceExceptionTimeouts"] = timeouts, ["unknownExceptionTimeouts"] = timeouts});
                break;
            case "need-update":
                var latest = UpdateRoutes.LatestVersion(options);
                x.ReplyJson(new JObject {["flag"] = latest != null && Version.TryParse(x.Arg("version"), out var version) && version < latest});
                break;
            case "portal-user":
                // This stub answers with the portal user of the first stored account, whichever
                // session asks. It ignores the caller, unlike a service that names the portal user
                // of the signed-in session.
                lock(store.Sync)
                    x.ReplyJson(new JObject {["id"] = store.Accounts.Select(a => Store.Id(a, "portalUserId")).FirstOrDefault()});
                break;
            }
        }

        private string ExternalService(string name)
        {
            switch(name)
            {
            case "DCApiV1": return baseUri + "/extern/v1/";
            case "DCApiV2": return baseUri + "/extern/v2/";
            case "PrintService": return baseUri + "/print/";
            case "Rich": return baseUri + "/reporting/";
            case "Auth": return baseUri + "/auth";
            case "LandaNexWebEditor": return baseUri + "/editor/";
            case "PfrChecker": return baseUri + "/pfr-checker/";
            case "WarrantWebEditorUriTemplate": return baseUri + "/warrant-editor/?inn={inn}&kpp={kpp}";
            default: return null;
            }
        }

        // accounts/{accountKey}/...
        private void ServeAccount(Exchange x)
        {
            var account = store.FindAccount(x.Segment(3));
            if(account == null)
            {
                x.Fail(404, "Нет учётной записи " + x.Segment(3));
                return;
            }
            var part = x.Segment(4);
            if(x.Is("GET", 4))
                x.ReplyJson(account);
            else if(part == "organizations")
                ServeOrganizations(x, account);
            else if(part == "certificates" && x.Is("GET", 5))
                x.ReplyJson(new JObject {["certificates"] = store.EncryptionCertificates});
            else if((part == "check-tasks" || part == "warrant-check-tasks") && x.Is("POST", 5))
                x.ReplyJson(Check((JObject)x.Json(), part == "check-tasks"));
            else if(part == "check-tasks" && x.Is("GET", 6))
                ReplyTask(x, store.CheckTasks);
            else if(part == "docflows" && x.Is("GET", 5))
                x.ReplyJson(DocflowsList(x, account));
            else if(part == "drive-information" && x.Is("POST", 5))
            {
                var request = x.Json();
                var id = (string)request["contentDriveId"] ?? Guid.NewGuid().ToString();
                var uploaded = store.GetContent(id);
                // The content's address only once it is uploaded: the client then uploads nothing.
                x.ReplyJson(new JObject
                    {
                        ["uploadedContentUri"] = uploaded == null ? null : baseUri + "/contents/" + id,
                        ["uploadInformation"] = new JObject {["partsUploadUri"] = baseUri + "/drive/upload/" + id, ["alreadyUploadedBytes"] = uploaded?.Length ?? 0}
                    });
            }
            else if(part == "opportunities" && x.Is("GET", 5))
                x.ReplyJson(new JObject {["opportunities"] = store.Opportunities});
            else if(part == "print-tasks" && x.Is("POST", 6) && x.Segment(5) == "technological-document")
                x.ReplyJson(Print(x.Json()));
            else if(part == "print-tasks" && x.Is("GET", 6))
                ReplyTask(x, store.PrintTasks);
        }

        private void ServeOrganizations(Exchange x, JObject account)
        {
            var organizations = (JArray)account["organizations"];
            if(x.Is("GET", 5))
            {
                lock(store.Sync)
                    x.ReplyJson(new JArray(organizations.Where(o => (x.Arg("inn") == null || (string)o["inn"] == x.Arg("inn")) && (x.Arg("kpp") == null || (string)o["kpp"] == x.Arg("kpp")))));
                return;
            }
            var organization = Guid.TryParse(x.Segment(5), out var organizationId) ? Store.FindOrganization(account, organizationId) : null;
            if(organization == null)
            {
                x.Fail(404, "Нет организации " + x.Segment(5));
                return;
            }
            if(x.Is("GET", 6))
                x.ReplyJson(organization);
            else if(x.Is("PATCH", 6))
            {
                lock(store.Sync)
                    organization.Merge(x.Json(), new JsonMergeSettings {MergeArrayHandling = MergeArrayHandling.Replace, MergeNullValueHandling = MergeNullValueHandling.Ignore});
                x.ReplyJson(organization);
            }
            else if(x.Is("GET", 7) && x.Segment(6) == "access-rights")
                x.ReplyJson(new JObject {["accessRights"] = new JArray("Read", "Edit", "Send")});
            else if(x.Segment(6) == "docflows" && x.Segments.Length >= 9)
                ServeDocflow(x);
        }

        // {docflow} = accounts/{key}/organizations/{org}/docflows/{type}/{id}
        private void ServeDocflow(Exchange x)
        {
            var docflow = Guid.TryParse(x.Segment(8), out var docflowId) ? store.FindDocflow(docflowId) : null;
            if(docflow == null)
            {
                x.Fail(404, "Нет документооборота " + x.Segment(8));
                return;
            }
            if(x.Is("GET", 9))
                x.ReplyJson(DocflowDto(docflow));
            else if(x.Segment(9) == "meta" && x.Segments.Length == 10)
            {
                lock(store.Sync)
                {
                    if(!store.DocflowMeta.TryGetValue(docflow.Id, out var meta))
                        store.DocflowMeta[docflow.Id] = meta = new Dictionary<string, string>();
                    if(x.Method == "POST")
                        foreach(var item in x.Json()["items"] ?? new JArray())
                            meta[(string)item["name"]] = (string)item["value"];
                    x.ReplyJson(new JObject {["items"] = new JArray(meta.Select(m => new JObject {["name"] = m.Key, ["value"] = m.Value}))});
                }
            }
            else if(x.Is("PATCH", 11) && x.Segment(9) == "transactions")
            {
                lock(store.Sync)
                {
                    if(!transactionPatches.TryGetValue(x.Segment(10), out var patch))
                        transactionPatches[x.Segment(10)] = patch = new JObject();
                    patch.Merge(x.Json());
                }
                store.Touch(docflow);
                x.ReplyJson(new JObject());
            }
            else if(x.Segment(9) == "documents" && x.Segment(11) == "decrypted-content" && Guid.TryParse(x.Segment(10), out var documentId))
            {
                lock(store.Sync)
                {
                    if(x.Is("GET", 13) && x.Segment(12) == "exists")
                        x.ReplyJson(new JValue(decryptedContents.ContainsKey(documentId)));
                    else if(x.Is("POST", 12))
                    {
                        decryptedContents[documentId] = (JObject)x.Json();
                        x.ReplyJson(new JObject());
                    }
                }
            }
        }

        private JObject DocflowsList(Exchange x, JObject account)
        {
            var type = x.Arg("docflowType");
            var changedFrom = ExternApiRoutes.ParseDate(x.Arg("lastChangeDateTimeUtcFrom")) ?? DateTime.MinValue;
            var changedTo = ExternApiRoutes.ParseDate(x.Arg("lastChangeDateTimeUtcTo")) ?? DateTime.MaxValue;
            var timestampFrom = long.TryParse(x.Arg("timestampFrom"), out var from) ? from : long.MinValue;
            var timestampTo = long.TryParse(x.Arg("timestampTo"), out var to) ? to : long.MaxValue;
            List<DocflowRecord> found;
            lock(store.Sync)
                found = store.Docflows.Where(d => d.AbonentId == Store.Id(account, "abonentId") && d.UserId == Store.Id(account, "userId") && (type == null || d.LandaNexType == type)
                                                  && d.LastChange >= changedFrom && d.LastChange < changedTo && d.Timestamp >= timestampFrom && d.Timestamp <= timestampTo)
                                  .OrderBy(d => d.Timestamp).ToList();
            var page = found.Skip(int.TryParse(x.Arg("skip"), out var skip) ? skip : 0).Take(int.TryParse(x.Arg("take"), out var take) ? take : int.MaxValue);
            return new JObject {["totalCount"] = found.Count, ["docflows"] = new JArray(page.Select(DocflowDto))};
        }

        private JObject DocflowDto(DocflowRecord docflow)
        {
            lock(store.Sync)
                return new JObject
                    {
                        ["portalUserId"] = docflow.PortalUserId,
                        ["abonentId"] = docflow.AbonentId,
                        ["userId"] = docflow.UserId,
                        ["organizationId"] = docflow.OrganizationId,
                        // The type as the core names it: urn:docflow:fns534-report for Fns534Report.
                        ["type"] = "urn:docflow:" + System.Text.RegularExpressions.Regex.Replace(docflow.LandaNexType ?? "", "(?<=.)([A-Z])", "-$1").ToLowerInvariant(),
                        ["id"] = docflow.Id,
                        ["stateDescription"] = new JObject {["transactionTypes"] = new JArray(docflow.Transactions.Select(t => CoreName(t.Type)))},
                        ["description"] = new JObject(),
                        ["transactions"] = new JArray(docflow.Transactions.Select(TransactionDto)),
                        ["sendDateTime"] = docflow.SendDateTime,
                        ["lastChangeDateTimeUTC"] = docflow.LastChange,
                        ["timestamp"] = docflow.Timestamp.ToString()
                    };
        }

        private JObject TransactionDto(TransactionRecord transaction)
        {
            var dto = new JObject
                {
                    ["id"] = transaction.Id,
                    ["type"] = CoreName(transaction.Type),
                    ["creationDate"] = transaction.Date,
                    ["documents"] = new JArray(transaction.Documents.Select(d => new JObject
                        {
                            ["id"] = d.Id,
                            ["type"] = CoreName(d.Type),
                            ["filename"] = d.Filename,
                            ["contentType"] = d.ContentType,
                            ["encryptionType"] = d.Encryption == "GostCipher" ? "urn:encryption:crypto-api" : "urn:encryption:" + d.Encryption.ToLowerInvariant(),
                            ["compressionType"] = "urn:compression:" + d.Compression.ToLowerInvariant(),
                            ["contentUri"] = d.ContentId == null ? null : baseUri + "/contents/" + d.ContentId,
                            ["decryptedContentUri"] = decryptedContents.TryGetValue(d.Id, out var decrypted) ? decrypted["decryptedContentUri"] : null,
                            ["signatures"] = new JArray(d.Signatures.Select(s => new JObject {["id"] = Guid.NewGuid(), ["type"] = SignerName(s.Key), ["contentUri"] = baseUri + "/contents/" + s.Value}))
                        }))
                };
            if(transactionPatches.TryGetValue(transaction.Id.ToString(), out var patch))
                dto.Merge(patch);
            return dto;
        }

        // The Extern API v1 names (urn:transaction:report534-receipt-report-cu) as the LandaNex API gives them (urn:transaction:fns534-report-receipt-report-cu).
        private static string CoreName(string urn) => System.Text.RegularExpressions.Regex.Replace(urn ?? "", ":report534-report$", ":fns534-report").Replace(":report534-", ":fns534-report-").Replace(":ion534-", ":fns534-ion-");

        // The Extern API's signer (ExternSignerEnum) as the LandaNex API names it (urn:signature:...).
        private static string SignerName(string signer)
        {
            switch(signer)
            {
            case "CounterParty": return "urn:signature:provider-representative";
            case "PFR": case "ZPI": return "urn:signature:cu-representative";
            default: return "urn:signature:organization-representative";
            }
        }

        // A report's check goes on after its start: the start is answered as executing, its result when the task is asked for.
        private JObject Check(JObject request, bool running)
        {
            var id = Guid.NewGuid();
            var protocols = new JObject();
            var needWarrant = false;
            foreach(var document in request["documents"] ?? new JArray())
            {
                var content = store.GetContent(DocflowFactory.ContentIdOf((string)document["contentUri"] ?? ""));
                var check = ContentChecker.Check(content, (string)document["filename"], options);
                if(content == null)
                    check.Errors.Insert(0, "Содержимое " + document["contentUri"] + " не найдено на сервере.");
                needWarrant |= check.NeedWarrant;
                protocols[(string)document["id"]] = new JObject
                    {
                        ["warnings"] = new JArray(check.Warnings.Select(w => new JObject {["message"] = w, ["source"] = document["filename"]})),
                        ["errors"] = new JArray(check.Errors.Select(e => new JObject {["message"] = e, ["source"] = document["filename"]}))
                    };
            }
            var task = new JObject
                {
                    ["taskId"] = id,
                    ["status"] = "Completed",
                    ["result"] = new JObject {["documents"] = Classified(request["documents"]), ["checkProtocols"] = protocols, ["metaInfo"] = MetaInfo(request["metaInfo"], needWarrant)}
                };
            lock(store.Sync)
                store.CheckTasks[id] = task;
            return running ? new JObject {["taskId"] = id, ["status"] = "Executing"} : task;
        }

        // The checked documents as the server classifies them: the main document of a report (an SFR report's) is its report.
        private static JToken Classified(JToken documents)
        {
            var classified = documents?.DeepClone();
            foreach(var document in classified ?? new JArray())
                if((string)document["documentType"] == "Main")
                    document["documentType"] = "Report";
            return classified;
        }

        private static JObject MetaInfo(JToken requested, bool needWarrant)
        {
            var metaInfo = requested as JObject ?? new JObject();
            metaInfo["NeedWarrantFlag"] = needWarrant.ToString();
            return metaInfo;
        }

        private JObject Print(JToken request)
        {
            var id = Guid.NewGuid();
            var source = (string)request["documentToPrintUri"] ?? "";
            var content = store.GetContent(DocflowFactory.ContentIdOf(source));
            var task = new JObject {["taskId"] = id};
            if(content == null)
            {
                task["status"] = "Fail";
                task["errorInfo"] = new JObject {["errorCode"] = "ContentNotFound", ["message"] = "Содержимое " + source + " не найдено на сервере."};
            }
            else
            {
                var result = store.PutContent(System.Text.Encoding.UTF8.GetBytes(ContentChecker.PrintableForm(content, source)));
                task["status"] = "Success";
                task["printResultInfo"] = new JObject {["resultUri"] = baseUri + "/contents/" + result, ["resultMimeType"] = "text/plain"};
            }
            lock(store.Sync)
                store.PrintTasks[id] = task;
            return task;
        }

        private void ReplyTask(Exchange x, Dictionary<Guid, JObject> tasks)
        {
            lock(store.Sync)
                if(Guid.TryParse(x.Segment(5), out var id) && tasks.TryGetValue(id, out var task))
                {
                    x.ReplyJson(task);
                    return;
                }
            x.Fail(404, "Нет задачи " + x.Segment(5));
        }

        private readonly Store store;
        private readonly string baseUri;
        private readonly ServerOptions options;
        private readonly Dictionary<string, JObject> transactionPatches = new Dictionary<string, JObject>();
        private readonly Dictionary<Guid, JObject> decryptedContents = new Dictionary<Guid, JObject>();
    }
}
