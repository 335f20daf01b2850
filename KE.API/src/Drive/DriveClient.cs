/*
 * Upload resumes a transfer: it skips the bytes already stored, sends all the remaining bytes in
 * one PUT with a Content-Range header, and returns the Location from the response. Download
 * fetches a content address as it is given. Both requests go through the shared connector, and
 * AddApiKey adds the key header when the provider asks for one.
 */
using System;
using System.IO;
using System.Net;

using KE.API.ApiKeyProviders;
using KE.API.Tools.Http;

using TelnoVik.GARLENOR.LandaNex.Tools.Data;

namespace KE.API.Drive
{
    /// <summary>
    /// HTTP client of the drive. The addresses come whole from the LandaNex API (upload link) or from the
    /// documents (content links):
    ///   PUT {partsUploadUri}  headers Content-Type: {mediaType}, Content-Range: bytes {from}-{last}/{total}
    ///                         (bytes */{total} when nothing is left), body the bytes from..last
    ///                         -> 200/201 with header Location: the stored content's URI
    ///   GET {contentUri}      -> 200 the content
    /// With a key to send, every request has the header X-Kontur-Apikey.
    /// </summary>
    public class DriveClient : IDriveClient
    {
        public DriveClient(IHttpConnectorBase connector, IStubApiKeyProvider apiKeyProvider)
        {
            this.connector = connector ?? throw new ArgumentNullException(nameof(connector));
            this.apiKeyProvider = apiKeyProvider ?? throw new ArgumentNullException(nameof(apiKeyProvider));
        }

        public Uri Upload(IDataWithSize data, Uri partsUploadUri, string mediaType, long alreadyUploadedBytes)
        {
            if(data == null)
                throw new ArgumentNullException(nameof(data));
            if(partsUploadUri == null)
                throw new ArgumentNullException(nameof(partsUploadUri));
            // The whole rest of the data is read into memory before the request is made.
            var rest = ReadFrom(data, alreadyUploadedBytes);
            var range = rest.Length == 0
                            ? $"bytes */{data.Size}"
                            : $"bytes {alreadyUploadedBytes}-{data.Size - 1}/{data.Size}";
            var result = connector.Invoke(partsUploadUri, rest, request =>
                {
                    request.Method = "PUT";
                    request.ContentType = mediaType;
                    request.Headers["Content-Range"] = range;
                    AddApiKey(request);
                });
            var location = result.Headers[System.Net.HttpResponseHeader.Location];
            if(string.IsNullOrEmpty(location))
                throw new ApplicationException($"Драйв не вернул адрес загруженного контента. Ответ от '{partsUploadUri}'");
            // Location may be relative, so it is resolved against the upload address; an absolute
            // Location is taken as it stands.
            return new Uri(partsUploadUri, location);
        }

        public IDataWithSize Download(string contentUri)
        {
            if(string.IsNullOrEmpty(contentUri))
                throw new ArgumentNullException(nameof(contentUri));
            // null stands in the place of Upload's body; only the key header is added to the
            // request.
            return connector.Invoke(new Uri(contentUri), null, AddApiKey).Data;
        }

        private static byte[] ReadFrom(IData data, long offset)
        {
            using(var stream = data.GetStream())
            using(var rest = new MemoryStream())
            {
                // A seekable stream jumps straight to the offset; any other stream is read forward
                // and the skipped bytes are discarded.
                if(stream.CanSeek)
                    stream.Seek(offset, SeekOrigin.Begin);
                else
                {
                    var skip = new byte[81920];
                    for(var left = offset; left > 0;)
                    {
                        // The cast is exact because the count never exceeds the 81920-byte buffer.
                        var read = stream.Read(skip, 0, (int)Math.Min(skip.Length, left));
                        // If the stream ends before the offset, skipping stops early and the copy
                        // below yields nothing.
                        if(read == 0)
                            break;
                        left -= read;
                    }
                }
                stream.CopyTo(rest);
                return rest.ToArray();
            }
        }

        private void AddApiKey(HttpWebRequest request)
        {
#pragma warning disable 618
            // UseApiKey is marked Obsolete, so the warning is silenced only around this check.
            if(apiKeyProvider.UseApiKey)
#pragma warning restore 618
                request.Headers[apiKeyHeader] = apiKeyProvider.GetApiKey().ToString();
        }

        private const string apiKeyHeader = "X-Kontur-Apikey";

        private readonly IHttpConnectorBase connector;
        private readonly IStubApiKeyProvider apiKeyProvider;
    }
}
