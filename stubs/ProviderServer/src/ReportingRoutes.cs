// Stands in for the reporting API (the Reporting.Api.Client client: services "instances" (create, update), "errors" (send), "events"
// (send-batch), each found through JSON descriptions with links): records what it receives and lists it back.
//   GET  /reporting/                       {"links": [instances, errors, events]}
//   GET  /reporting/{service}              {"links": [its methods]}
//   POST /reporting/{service}/{method}     the body is recorded; create answers {"Instance": {"InstanceId": ...}}
//   GET  /reporting/records                what was received: [{service, method, appId, time, body}]
using System;
using System.Text;

using Newtonsoft.Json.Linq;

namespace ProviderServer
{
    public class ReportingRoutes
    {
        public ReportingRoutes(Store store, string baseUri)
        {
            this.store = store;
            this.baseUri = baseUri + "/reporting/";
        }

        public void Serve(Exchange x)
        {
            if(x.Is("GET", 1))
                x.ReplyJson(Links("reporting", "instances", "errors", "events"));
            else if(x.Is("GET", 2) && x.Segment(1) == "records")
                lock(store.Sync)
                    x.ReplyJson(new JArray(store.ReportingRecords));
            else if(x.Is("GET", 2) && Methods(x.Segment(1)) != null)
                x.ReplyJson(Links(x.Segment(1), Methods(x.Segment(1))));
            else if(x.Is("POST", 3) && Array.IndexOf(Methods(x.Segment(1)) ?? new string[0], x.Segment(2)) >= 0)
            {
                var body = Encoding.UTF8.GetString(x.Body);
                lock(store.Sync)
                    store.ReportingRecords.Add(new JObject
                        {
                            ["service"] = x.Segment(1), ["method"] = x.Segment(2), ["appId"] = x.Request.Headers["X-Kontur-App-Id"], ["time"] = DateTime.UtcNow,
                            ["body"] = body.Length == 0 ? null : JToken.Parse(body)
                        });
                if(x.Segment(1) == "instances" && x.Segment(2) == "create")
                    x.ReplyJson(new JObject {["Instance"] = new JObject {["InstanceId"] = Guid.NewGuid()}});
                else
                    x.ReplyJson(new JObject());
            }
        }

        private static string[] Methods(string service)
        {
            switch(service)
            {
            case "instances": return new[] {"create", "update"};
            case "errors": return new[] {"send"};
            case "events": return new[] {"send-batch"};
            default: return null;
            }
        }

        private JObject Links(string name, params string[] paths)
        {
            var links = new JArray();
            foreach(var path in paths)
                links.Add(new JObject {["rel"] = path, ["href"] = baseUri + (name == "reporting" ? path : name + "/" + path)});
            return new JObject {["Name"] = name, ["links"] = links};
        }

        private readonly Store store;
        private readonly string baseUri;
    }
}
