/*
 * Passes the address to the connector with a callback that adds the API key, then checks the
 * downloaded size against the caller's limit.
 */
using System;

using KE.API.ApiKeyProviders;

using log4net;

using TelnoVik.GARLENOR.LandaNex.Tools.Data;

namespace KE.API.Tools.Http
{
    /// <summary>
    /// GETs a content through the connector, with the API key header when the provider asks for one.
    /// </summary>
    public class HttpDownloadService : IHttpDownloadService
    {
        public HttpDownloadService(IHttpConnectorBase connector, IApiKeyProvider apiKeyProvider, ILog log)
        {
            this.connector = connector ?? throw new ArgumentNullException(nameof(connector));
            this.apiKeyProvider = apiKeyProvider ?? throw new ArgumentNullException(nameof(apiKeyProvider));
            this.log = log;
        }

        public IDataWithSize DownloadContent(string url, long maxSize)
        {
            if(string.IsNullOrEmpty(url))
                throw new ArgumentNullException(nameof(url));
            log?.Debug("Загрузка контента " + url);
#pragma warning disable 618
            // CS0618 is the obsolete-member warning. The flag is read once per download and
            // captured by the callback.
            var useApiKey = apiKeyProvider.UseApiKey;
#pragma warning restore 618
            // The key is fetched inside the callback, so every attempt the connector builds gets
            // it, including a repeat after authentication.
            var result = connector.Invoke(new Uri(url), null, request =>
                {
                    if(useApiKey)
                        request.Headers["X-Kontur-Apikey"] = apiKeyProvider.GetApiKey().ToString();
                });
            // The size is checked after the whole body is in memory. 1024 bytes with maxSize 1024
            // passes, while 1025 throws.
            if(result.Data.Size > maxSize)
                throw new ApplicationException($"Контент {url} больше допустимого размера: {result.Data.Size} > {maxSize} байт");
            return result.Data;
        }

        private readonly IHttpConnectorBase connector;
        private readonly IApiKeyProvider apiKeyProvider;
        private readonly ILog log;
    }
}
