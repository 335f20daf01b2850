/*
 * Builds request addresses and performs GET and POST calls whose bodies and answers are JSON.
 * Callers first compose an address with BuildUri, Arg and AuoArgs, then call Get or Post, which go
 * through Send and Deserialize. One static settings object shapes every body and answer. A null
 * body means GET and any other body means POST. The connector and the key provider are required;
 * the log may be null.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

using KE.API.ApiKeyProviders;
using KE.API.Tools.Http;

using log4net;

using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Serialization;

using TelnoVik.GARLENOR.LandaNex.Tools.Data;

namespace KE.API.ExternApiService
{
    /// <summary>
    /// Calls the Extern API (v1 and v2) through a connector: JSON bodies (camelCase names, enums as their names, byte
    /// arrays as base64, nulls left out), the API key in the X-Kontur-Apikey header.
    /// </summary>
    internal class ExternApiJsonInvoker
    {
        public ExternApiJsonInvoker(IHttpConnectorBase connector, IApiKeyProvider apiKeyProvider, ILog log)
        {
            this.connector = connector ?? throw new ArgumentNullException(nameof(connector));
            this.apiKeyProvider = apiKeyProvider ?? throw new ArgumentNullException(nameof(apiKeyProvider));
            this.log = log;
        }

        /// <summary>
        /// The address of path under baseHref, with the non-null arguments as its query.
        /// </summary>
        public static Uri BuildUri(string baseHref, string path, params KeyValuePair<string, string>[] args)
        {
            // Arguments with a null value are dropped and the rest are escaped: ("from", null)
            // vanishes, and ("user", "a b") becomes "user=a%20b".
            var query = string.Join("&", args.Where(a => a.Value != null).Select(a => Uri.EscapeDataString(a.Key) + "=" + Uri.EscapeDataString(a.Value)));
            // An empty or null path leaves the base address alone; otherwise exactly one slash
            // joins them, because the base's trailing slashes are trimmed.
            var uri = baseHref.TrimEnd('/') + (string.IsNullOrEmpty(path) ? string.Empty : "/" + path);
            // If the base already has a query, the new arguments follow with "&" rather than a
            // second "?".
            return new Uri(query.Length == 0 ? uri : uri + (uri.Contains("?") ? "&" : "?") + query);
        }

        public static KeyValuePair<string, string> Arg(string name, object value)
        {
            // DateTime values use the round-trip "o" format, and a boxed DateTime? with a value
            // matches too. A null value gives a null string, which BuildUri drops.
            return new KeyValuePair<string, string>(name, value is DateTime dateTime ? dateTime.ToString("o") : value?.ToString());
        }

        public static KeyValuePair<string, string>[] AuoArgs(AUO auo)
        {
            // The AUO must not be null, since its members are read directly.
            return new[] {Arg("abonent", auo.Abonent), Arg("user", auo.User), Arg("organization", auo.Org)};
        }

        public T Get<T>(Uri uri)
        {
            return Deserialize<T>(Send(uri, null).Data);
        }

        public T Post<T>(Uri uri, object body)
        {
            return Deserialize<T>(Send(uri, body).Data);
        }

        public HttpResult Send(Uri uri, object body)
        {
            // The log is optional, so each message is written only when one was given.
            log?.Debug((body == null ? "GET " : "POST ") + uri);
            // The body is serialized as UTF-8 JSON once, before the call. Its being null decides
            // the method below.
            var content = body == null ? null : Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(body, settings));
            return connector.Invoke(uri, content, request =>
                {
                    // The Accept header is always JSON, and a content type is set only when there
                    // is a body.
                    request.Method = content == null ? "GET" : "POST";
                    request.Accept = "application/json";
                    if(content != null)
                        request.ContentType = "application/json";
#pragma warning disable 618
                    // Warning 618 reports use of an obsolete member; it is silenced just around
                    // the UseApiKey check. The key header is added only when that flag is set.
                    if(apiKeyProvider.UseApiKey)
#pragma warning restore 618
                        request.Headers["X-Kontur-Apikey"] = apiKeyProvider.GetApiKey().ToString();
                });
        }

        public IDataWithSize GetContent(string href)
        {
            if(string.IsNullOrEmpty(href))
                throw new ArgumentNullException(nameof(href));
            // Fetches raw content without deserializing it. An empty address throws the same
            // ArgumentNullException as a null one.
            return Send(new Uri(href), null).Data;
        }

        public byte[] GetContentBytes(string href)
        {
            // Loads the whole content into memory.
            return ReadAll(GetContent(href));
        }

        public T Deserialize<T>(IData data)
        {
            // Reads the entire answer into a string first. For a JSON "null" answer, the result is
            // null.
            using(var reader = new StreamReader(data.GetStream(), Encoding.UTF8))
                return JsonConvert.DeserializeObject<T>(reader.ReadToEnd(), settings);
        }

        private static byte[] ReadAll(IData data)
        {
            using(var stream = data.GetStream())
            using(var buffer = new MemoryStream())
            {
                // Copies the stream to its end, and both streams are disposed afterwards.
                stream.CopyTo(buffer);
                return buffer.ToArray();
            }
        }

        /// <summary>
        /// Shared by every call for both directions: camelCase names, enums as their names, and
        /// null properties left out.
        /// </summary>
        private static readonly JsonSerializerSettings settings = new JsonSerializerSettings
            {
                ContractResolver = new CamelCasePropertyNamesContractResolver(),
                NullValueHandling = NullValueHandling.Ignore,
                Converters = {new StringEnumConverter()}
            };

        private readonly IHttpConnectorBase connector;
        private readonly IApiKeyProvider apiKeyProvider;
        private readonly ILog log;
    }
}
