// Stands in for the provider's drive (content storage) and print service v3 (FSprinter): contents uploaded in parts and
// read back, and print tasks whose printable form (plain text) is made from the content given.
//   GET  /drive/              the drive's JSON description: content name template, initial upload links
//   POST /drive/initpartialupload[?lifetimeInDays=N]   {name, type} -> {uploadSessionId, name, partsUploadUri, alreadyUploadedBytes}
//   PUT  /drive/upload/{id}   Content-Range: bytes {from}-{last}/{total} (or bytes */{total}) -> 201, Location: /contents/{id}
//   GET  /contents/{id}       the content
//   POST /print/tasks         PrintRequest (fuf: driveUri or content) -> PrintTask (completed at once)
//   GET  /print/tasks/{id}    PrintTask (status NotFound for an unknown task)
using System;
using System.Text;
using System.Text.RegularExpressions;

using Newtonsoft.Json.Linq;

namespace ProviderServer
{
    /// <summary>
    /// Dispatches on the request method and path segments to read stored content, describe the
    /// drive, start upload sessions, take upload parts and keep print tasks, all through the shared
    /// Store. A ranged part is copied into the stored bytes at its offset under the store's lock,
    /// growing them as needed. The reply is 201 once the stored length reaches the declared total,
    /// else 200. Printing takes inline base64 content or resolves a drive link through
    /// DocflowFactory.ContentIdOf, stores a plain-text printable form and records the task for
    /// later lookup by id.
    /// </summary>
    public class ContentRoutes
    {
        public ContentRoutes(Store store, string baseUri)
        {
            this.store = store;
            this.baseUri = baseUri;
        }

        public void Serve(Exchange x)
        {
            if(x.Segment(0) == "contents" && x.Is("GET", 2))
            {
                var content = store.GetContent(x.Segment(1));
                if(content == null)
                    x.Fail(404, "Нет содержимого " + x.Segment(1));
                else
                    x.Reply(200, content, "application/octet-stream");
            }
            else if(x.Segment(0) == "drive" && x.Is("GET", 1))
                x.ReplyJson(new JObject
                    {
                        ["driveContentNameTemplate"] = "{id}",
                        ["links"] = new JArray(new JObject {["rel"] = "drive-initial-upload-link-for-permanent-content", ["href"] = baseUri + "/drive/initpartialupload"},
                                               new JObject {["rel"] = "drive-initial-upload-link-for-temporary-content", ["href"] = baseUri + "/drive/initpartialupload?lifetimeInDays={lifetimeInDays}"})
                    });
            else if(x.Segment(0) == "drive" && x.Segment(1) == "initpartialupload" && x.Is("POST", 2))
            {
                var name = (string)(x.Json() as JObject)?.GetValue("name", StringComparison.OrdinalIgnoreCase) ?? Guid.NewGuid().ToString("N");
                x.ReplyJson(new JObject {["uploadSessionId"] = name, ["name"] = name, ["partsUploadUri"] = baseUri + "/drive/upload/" + Uri.EscapeDataString(name), ["alreadyUploadedBytes"] = store.GetContent(name)?.Length ?? 0});
            }
            else if(x.Segment(0) == "drive" && x.Segment(1) == "upload" && x.Is("PUT", 3))
                Upload(x, x.Segment(2));
            else if(x.Segment(0) == "print" && x.Is("POST", 2) && x.Segment(1) == "tasks")
                x.ReplyJson(Print(x.Json()));
            else if(x.Segment(0) == "print" && x.Is("GET", 3) && x.Segment(1) == "tasks")
            {
                lock(store.Sync)
                    if(Guid.TryParse(x.Segment(2), out var id) && store.PrintTasks.TryGetValue(id, out var task))
                    {
                        x.ReplyJson(task);
                        return;
                    }
                x.ReplyJson(new JObject {["taskId"] = x.Segment(2), ["status"] = "NotFound"});
            }
        }

        private void Upload(Exchange x, string id)
        {
            var range = Regex.Match(x.Request.Headers["Content-Range"] ?? "", @"bytes (?:(\d+)-(\d+)|\*)/(\d+)");
            if(!range.Success)
            {
                x.Fail(400, "Нет заголовка Content-Range");
                return;
            }
            var total = long.Parse(range.Groups[3].Value);
            lock(store.Sync)
            {
                var content = store.GetContent(id) ?? new byte[0];
                if(range.Groups[1].Success)
                {
                    var from = int.Parse(range.Groups[1].Value);
                    var grown = new byte[Math.Max(content.Length, from + x.Body.Length)];
                    Buffer.BlockCopy(content, 0, grown, 0, content.Length);
                    Buffer.BlockCopy(x.Body, 0, grown, from, x.Body.Length);
                    content = grown;
                }
                store.PutContent(content, id);
                x.Reply(content.Length >= total ? 201 : 200, new byte[0], null, ("Location", "/contents/" + id));
            }
        }

        private JObject Print(JToken request)
        {
            var id = Guid.NewGuid();
            var fuf = request["fuf"];
            var driveUri = (string)fuf?["driveUri"];
            var content = fuf?["content"] != null ? Convert.FromBase64String((string)fuf["content"]) : store.GetContent(DocflowFactory.ContentIdOf(driveUri ?? ""));
            var task = new JObject {["taskId"] = id};
            if(content == null)
            {
                task["status"] = "Failed";
                task["errorInfo"] = new JObject {["httpStatusCode"] = 404, ["errorCode"] = "ContentNotFound", ["userMessage"] = "Нет содержимого для печати " + driveUri};
            }
            else
            {
                task["status"] = "Completed";
                task["resultUri"] = baseUri + "/contents/" + store.PutContent(Encoding.UTF8.GetBytes(ContentChecker.PrintableForm(content, driveUri ?? "fuf")));
                task["resultMimeType"] = "text/plain";
            }
            lock(store.Sync)
                store.PrintTasks[id] = task;
            return task;
        }

        private readonly Store store;
        private readonly string baseUri;
    }
}
