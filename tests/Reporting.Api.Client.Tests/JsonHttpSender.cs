/*
 * Implements IHttpSender with HttpWebRequest and Json.NET. Get and Send both go through Call,
 * which copies the headers onto the request. Call sends a GET when the body is null and a JSON
 * POST otherwise, then turns the response body into T. Any WebException, including one for an
 * error status, becomes an error result carrying its message instead of being thrown.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using Newtonsoft.Json;
using Reporting.Api.Client.Http;

namespace Reporting.Api.Client.Tests
{
    /// <summary>
    /// The HTTP side the program gives the client: JSON over HttpWebRequest with the client's headers.
    /// </summary>
    internal sealed class JsonHttpSender : IHttpSender
    {
        public HttpResult<T> Get<T>(Uri uri, IEnumerable<IHttpHeader> requiredHeaders, TimeSpan? timeout = null)
            where T : class
        {
            // A null body is what makes Call send a GET.
            return Call<T>(uri, null, requiredHeaders);
        }

        public HttpResult<TResponse> Send<TRequest, TResponse>(Uri uri, TRequest requestObject, IEnumerable<IHttpHeader> requiredHeaders, TimeSpan? timeout = null)
            where TResponse : class
        {
            // JsonConvert.SerializeObject(null) gives the text null, so even a null request object
            // is still sent as a POST.
            return Call<TResponse>(uri, JsonConvert.SerializeObject(requestObject), requiredHeaders);
        }

        private static HttpResult<T> Call<T>(Uri uri, string body, IEnumerable<IHttpHeader> headers)
            where T : class
        {
            var request = (HttpWebRequest)WebRequest.Create(uri);
            request.Proxy = null;
            // A null header list counts as empty, and a later header with the same name overwrites
            // an earlier one.
            foreach (var header in headers ?? new IHttpHeader[0])
                request.Headers[header.Name] = header.Value;
            if (body != null)
            {
                // Method and ContentType must be set before GetRequestStream; once the request
                // stream is open they can no longer change.
                request.Method = "POST";
                request.ContentType = "application/json";
                var bytes = Encoding.UTF8.GetBytes(body);
                using (var stream = request.GetRequestStream())
                    stream.Write(bytes, 0, bytes.Length);
            }

            try
            {
                // GetResponse also throws WebException for 4xx and 5xx statuses, so a 404 from the
                // test server lands in the catch.
                using (var response = request.GetResponse())
                using (var reader = new StreamReader(response.GetResponseStream()))
                    return HttpResult<T>.CreateSuccessful(uri, JsonConvert.DeserializeObject<T>(reader.ReadToEnd()));
            }
            catch (WebException e)
            {
                return HttpResult<T>.CreateError(uri, "urn:error:test", e.Message);
            }
        }
    }
}
