/*
 * Provides a one-shot test HTTP server that finds a free loopback port, starts an HttpListener
 * there and hands a background task the list of canned responses. Each incoming request gets the
 * next status and JSON body in order, and its method plus path and query are added to Requests.
 * Tests call WaitServed before reading Requests, and Dispose closes the listener.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace KE.API.Tests
{
    /// <summary>
    /// An HttpListener on 127.0.0.1 (a free port) that answers the given responses in turn and records the requests.
    /// </summary>
    internal sealed class LocalHttpServer : IDisposable
    {
        public LocalHttpServer(params (int Status, string Body)[] responses)
        {
            // Port 0 makes the OS choose a free port, which is released before the HttpListener
            // takes it.
            var socket = new TcpListener(IPAddress.Loopback, 0);
            socket.Start();
            Root = $"http://127.0.0.1:{((IPEndPoint)socket.LocalEndpoint).Port}/";
            socket.Stop();
            listener.Prefixes.Add(Root);
            listener.Start();
            served = Task.Run(() =>
                {
                    // There is one GetContext per response, so the task ends once all are sent;
                    // fewer requests leave it waiting until Dispose closes the listener.
                    foreach(var (status, body) in responses)
                    {
                        var context = listener.GetContext();
                        Requests.Add(context.Request.HttpMethod + " " + context.Request.Url.PathAndQuery);
                        var bytes = Encoding.UTF8.GetBytes(body);
                        context.Response.StatusCode = status;
                        context.Response.ContentType = "application/json";
                        context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                        context.Response.Close();
                    }
                });
        }

        public string Root { get; }

        public List<string> Requests { get; } = new List<string>();

        public void Dispose()
        {
            listener.Close();
        }

        /// <summary>
        /// Waits until every response is given (rethrowing a failure of the listener).
        /// </summary>
        public void WaitServed()
        {
            served.Wait(TimeSpan.FromSeconds(10));
        }

        private readonly HttpListener listener = new HttpListener();
        private readonly Task served;
    }
}
