// Stands in for the provider's servers: one HTTP request and its answer, as the route classes see them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace ProviderServer
{
    /// <summary>
    /// Wraps one HttpListenerContext. The constructor splits the path into unescaped segments,
    /// parses the query case-insensitively with the last duplicate winning, and reads the whole
    /// body at once. Routes test Is and Segment, then answer through Reply. ReplyJson writes JToken
    /// values as they are and serializes other values camelCase without nulls, and Fail wraps a
    /// message in an error object.
    /// </summary>
    public class Exchange
    {
        public Exchange(HttpListenerContext context)
        {
            this.context = context;
            Method = context.Request.HttpMethod;
            Segments = context.Request.Url.AbsolutePath.Split(new[] {'/'}, StringSplitOptions.RemoveEmptyEntries).Select(Uri.UnescapeDataString).ToArray();
            Query = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach(var pair in context.Request.Url.Query.TrimStart('?').Split(new[] {'&'}, StringSplitOptions.RemoveEmptyEntries))
            {
                var i = pair.IndexOf('=');
                Query[Uri.UnescapeDataString(i < 0 ? pair : pair.Substring(0, i))] = i < 0 ? "" : Uri.UnescapeDataString(pair.Substring(i + 1).Replace('+', ' '));
            }
            using(var buffer = new MemoryStream())
            {
                context.Request.InputStream.CopyTo(buffer);
                Body = buffer.ToArray();
            }
        }

        public string Method { get; }
        public string[] Segments { get; }
        public Dictionary<string, string> Query { get; }
        public byte[] Body { get; }
        public HttpListenerRequest Request => context.Request;

        public string Arg(string name) => Query.TryGetValue(name, out var value) ? value : null;

        public string Segment(int index) => index < Segments.Length ? Segments[index] : null;

        public bool Is(string method, int count) => Method == method && Segments.Length == count;

        public JToken Json()
        {
            return Body.Length == 0 ? JValue.CreateNull() : JToken.Parse(Encoding.UTF8.GetString(Body));
        }

        public void Reply(int status, byte[] bytes, string contentType, params (string Name, string Value)[] headers)
        {
            context.Response.StatusCode = status;
            if(contentType != null)
                context.Response.ContentType = contentType;
            foreach(var header in headers)
                context.Response.Headers[header.Name] = header.Value;
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            Replied = true;
        }

        public void ReplyJson(object value, int status = 200, params (string Name, string Value)[] headers)
        {
            Reply(status, Encoding.UTF8.GetBytes(value is JToken token ? token.ToString(Formatting.None) : JsonConvert.SerializeObject(value, JsonSettings)), "application/json; charset=utf-8", headers);
        }

        public void ReplyText(string text, string contentType = "text/plain; charset=utf-8", int status = 200)
        {
            Reply(status, Encoding.UTF8.GetBytes(text), contentType);
        }

        public void Fail(int status, string message)
        {
            ReplyJson(new JObject {["id"] = "urn:error:" + (status == 404 ? "not-found" : "bad-request"), ["message"] = message, ["errorCode"] = status.ToString()}, status);
        }

        public bool Replied { get; private set; }

        public static readonly JsonSerializerSettings JsonSettings = new JsonSerializerSettings
            {
                ContractResolver = new CamelCasePropertyNamesContractResolver(),
                NullValueHandling = NullValueHandling.Ignore
            };

        private readonly HttpListenerContext context;
    }
}
