// Stands in for the provider's servers: one HTTP listener on 127.0.0.1 (plus the TLS relay in front of it) that hands
// each request to the part that serves its path.
//   /keservice/                service discovery (XML root description)
//   /abonents/actual-host?abonId=&userId=&host=   abonents service: {"Host": the server name of the account}
//   /abonents/...              abonents service: users, organizations, permissions, administrators' certificates (AbonentsRoutes)
//   /landanex.api/...          LandaNex API             (LandaNexApiRoutes)
//   /extern/v1/..., /extern/v2/...   Extern API v1 and v2 (ExternApiRoutes)
//   /print/tasks...            print service v3         (ContentRoutes)
//   /drive/, /drive/upload/{id}, /contents/{id}   drive (description, uploads) and stored contents (ContentRoutes)
//   /reporting/...             reporting API            (ReportingRoutes)
//   /lite/...                  update server            (UpdateRoutes)
//   /soap/KEWebService.asmx    KEWebService SOAP        (SoapRoutes)
//   /auth/...                  certificate sign-in and token by abonent and user (SidAuthRoutes)
//   /diadoc/...                e-document service API   (DiadocRoutes)
//   /pfr-checker/...           PFR report checker       (PfrCheckerRoutes)
using System;
using System.IO;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;

using Newtonsoft.Json.Linq;

namespace ProviderServer
{
    public class Server : IDisposable
    {
        public Server(ServerOptions options)
        {
            this.options = options;
            BaseUri = "http://127.0.0.1:" + options.Port;
            Store = new Store();
            if(options.AccountsFile != null)
                Store.Load(options.AccountsFile);
            var docflows = new DocflowFactory(Store, options);
            landaNexApi = new LandaNexApiRoutes(Store, BaseUri, options);
            externApi = new ExternApiRoutes(Store, docflows, BaseUri, options);
            contents = new ContentRoutes(Store, BaseUri);
            reporting = new ReportingRoutes(Store, BaseUri);
            updates = new UpdateRoutes(options);
            soap = new SoapRoutes(Store, options);
            auth = new SidAuthRoutes(Store, BaseUri);
            diadoc = new DiadocRoutes(Store);
            abonents = new AbonentsRoutes(Store, BaseUri);
            listener.Prefixes.Add(BaseUri + "/");
            // The TLS relay's clients name the host "localhost" (Mono checks no IP address against the certificate).
            listener.Prefixes.Add("http://localhost:" + options.Port + "/");
        }

        public string BaseUri { get; }
        public Store Store { get; }

        public void Start()
        {
            listener.Start();
            if(options.TlsPort != 0)
            {
                tlsRelay = new TlsRelay(options.TlsPort, options.Port, new X509Certificate2(options.CertificateFile, "", X509KeyStorageFlags.Exportable));
                tlsRelay.Start();
            }
            new Thread(Listen) {IsBackground = true}.Start();
        }

        public void Dispose()
        {
            tlsRelay?.Dispose();
            listener.Close();
        }

        private void Listen()
        {
            while(true)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch(Exception)
                {
                    return;
                }
                ThreadPool.QueueUserWorkItem(_ => Serve(context));
            }
        }

        private void Serve(HttpListenerContext context)
        {
            try
            {
                var exchange = new Exchange(context);
                Console.WriteLine(exchange.Method + " " + context.Request.Url.PathAndQuery);
                try
                {
                    Route(exchange);
                    if(!exchange.Replied)
                        exchange.Fail(404, "Нет такого адреса: " + exchange.Method + " " + context.Request.Url.AbsolutePath);
                }
                catch(Exception e) when(!exchange.Replied)
                {
                    Console.Error.WriteLine(e);
                    exchange.Fail(e is FormatException || e is Newtonsoft.Json.JsonException || e is ArgumentException ? 400 : 500, e.Message);
                }
                context.Response.Close();
            }
            catch(Exception e)
            {
                Console.Error.WriteLine(e);
            }
        }

        private void Route(Exchange exchange)
        {
            switch(exchange.Segment(0))
            {
            case "keservice":
                // By the Host header: under Mono the request's Url names the listener's port, not the TLS port asked.
                if(exchange.Is("GET", 1))
                    exchange.ReplyText(RootDescription(exchange.Request.UserHostName), "application/xml; charset=utf-8");
                break;
            case "abonents":
                if(exchange.Is("GET", 2) && exchange.Segment(1) == "actual-host")
                    ActualHost(exchange);
                else
                    abonents.Serve(exchange);
                break;
            case "landanex.api":
                landaNexApi.Serve(exchange);
                break;
            case "extern":
                externApi.Serve(exchange);
                break;
            case "print":
            case "drive":
            case "contents":
                contents.Serve(exchange);
                break;
            case "reporting":
                reporting.Serve(exchange);
                break;
            case "lite":
                updates.Serve(exchange);
                break;
            case "soap":
                soap.Serve(exchange);
                break;
            case "auth":
                auth.Serve(exchange);
                break;
            case "diadoc":
                diadoc.Serve(exchange);
                break;
            case "pfr-checker":
                pfrChecker.Serve(exchange);
                break;
            }
        }

        private string RootDescription(string serverName)
        {
            var links = new StringBuilder();
            void Link(string rel, string href) => links.Append($"<link rel=\"{rel}\" href=\"{WebUtility.HtmlEncode(href)}\"/>");
            // Only the links the stand-in serves.
            Link("landanex-api", BaseUri + "/landanex.api/");
            Link("actual-abonent-host", BaseUri + "/abonents/actual-host?abonId={abonId}&userId={userId}&host=" + Uri.EscapeDataString(serverName));
            Link("drive", BaseUri + "/drive/");
            Link("/rels/auth/obtain-token-by-au", BaseUri + "/auth/token-by-au?abonent={abonId}&user={userId}");
            Link("kewebservice", BaseUri + "/soap/KEWebService.asmx");
            Link("abonents", BaseUri + "/abonents/");
            return $"<?xml version=\"1.0\" encoding=\"utf-8\"?><service version=\"{options.ServiceVersion}\">{links}</service>";
        }

        // The server an account lives on: its "serverName" in the accounts file, else the name the service discovery was
        // asked by (host); an unknown account gets no answer, so the client keeps the name it has.
        private void ActualHost(Exchange exchange)
        {
            var account = Guid.TryParse(exchange.Arg("abonId"), out var abonentId) && Guid.TryParse(exchange.Arg("userId"), out var userId) ? Store.FindAccount(abonentId, userId) : null;
            var host = (string)account?["serverName"] ?? exchange.Arg("host");
            if(account == null || string.IsNullOrEmpty(host))
                exchange.Reply(404, new byte[0], null);
            else
                exchange.ReplyJson(new JObject {["Host"] = host});
        }

        private readonly ServerOptions options;
        private readonly HttpListener listener = new HttpListener();
        private readonly LandaNexApiRoutes landaNexApi;
        private readonly ExternApiRoutes externApi;
        private readonly ContentRoutes contents;
        private readonly ReportingRoutes reporting;
        private readonly UpdateRoutes updates;
        private readonly SoapRoutes soap;
        private readonly SidAuthRoutes auth;
        private readonly DiadocRoutes diadoc;
        private readonly AbonentsRoutes abonents;
        private readonly PfrCheckerRoutes pfrChecker = new PfrCheckerRoutes();
        private TlsRelay tlsRelay;
    }
}
