/*
 * Serves a small JSON API on a free loopback port through HttpListener, on one background thread,
 * one request at a time. The root and the two section pages return links with absolute hrefs under
 * Uri, and create returns InstanceId. send-batch stores the body and the app id header, then
 * signals eventsReceived, which lets WaitForEvents return. Dispose closes the listener, so the
 * blocked GetContext throws and the thread ends.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Reporting.Api.Client.Tests
{
    /// <summary>
    /// A reporting service on 127.0.0.1: service descriptions with links, instance creation and
    /// event batches, whose last body it keeps.
    /// </summary>
    internal sealed class ReportingServer : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        /// <summary>
        /// Manual reset: once the first batch sets it, it stays set, so later WaitForEvents calls
        /// return true at once.
        /// </summary>
        private readonly ManualResetEvent eventsReceived = new ManualResetEvent(false);

        public ReportingServer()
        {
            // HttpListener needs a concrete port in its prefix, so a free one is found first.
            var port = GetFreePort();
            Uri = new Uri($"http://127.0.0.1:{port}/");
            // HttpListener prefixes must end with a slash, which the string of this root URI has.
            listener.Prefixes.Add(Uri.ToString());
            listener.Start();
            // A background thread, so it does not keep the test process alive.
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public Uri Uri { get; }

        public Guid InstanceId { get; } = Guid.NewGuid();

        public string EventsBody { get; private set; }

        public string AppIdHeader { get; private set; }

        /// <summary>
        /// Returns false if no batch arrives within 20 seconds.
        /// </summary>
        public bool WaitForEvents() => eventsReceived.WaitOne(TimeSpan.FromSeconds(20));

        public void Dispose() => listener.Close();

        private void Serve()
        {
            // IsListening turns false after Close, but a thread already waiting in GetContext
            // leaves through the catch instead.
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }

                // The whole body is read before dispatch; for a GET it is empty.
                var body = new StreamReader(context.Request.InputStream).ReadToEnd();
                var response = Respond(context.Request.Url.AbsolutePath, body, context.Request.Headers["X-Kontur-App-Id"]);
                // An unknown path gives null, which is answered with 404 and the body {}; known
                // paths get 200.
                var bytes = Encoding.UTF8.GetBytes(response ?? "{}");
                context.Response.StatusCode = response == null ? 404 : 200;
                context.Response.ContentType = "application/json";
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        private string Respond(string path, string body, string appId)
        {
            // AbsolutePath leaves out the query, and matching is exact, so /events/ with a
            // trailing slash falls to default.
            switch (path)
            {
                case "/":
                    return Links(("instances", "instances"), ("events", "events"));
                case "/instances":
                    return Links(("create", "instances/create"));
                case "/events":
                    return Links(("send-batch", "events/send-batch"));
                case "/instances/create":
                    return "{\"Instance\":{\"InstanceId\":\"" + InstanceId + "\"}}";
                case "/events/send-batch":
                    // Body and header are stored before Set, so a waiter woken by the event sees
                    // both.
                    EventsBody = body;
                    AppIdHeader = appId;
                    eventsReceived.Set();
                    return "{}";
                default:
                    return null;
            }
        }

        private string Links(params (string Rel, string Path)[] links)
        {
            var items = new StringBuilder();
            foreach (var link in links)
                items.Append(items.Length == 0 ? "" : ",").Append($"{{\"rel\":\"{link.Rel}\",\"href\":\"{new Uri(Uri, link.Path)}\"}}");
            return "{\"Name\":\"reporting\",\"links\":[" + items + "]}";
        }

        private static int GetFreePort()
        {
            // Binding port 0 lets the system pick a free port, which is read back and released.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }
    }
}
