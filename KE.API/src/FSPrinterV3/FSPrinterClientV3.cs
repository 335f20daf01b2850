using System;

using KE.API.ApiKeyProviders;
using KE.API.FSprinterV3.TransportObjects;
using KE.API.Tools.Http;

using log4net;

using TelnoVik.GARLENOR.LandaNex.Tools.Json;

namespace KE.API.FSPrinterV3
{
    /// <summary>
    /// HTTP client of the print service, JSON both ways (names and enums as the serializer of
    /// IFSPrinterJsonSerializerFactory writes them). Routes, relative to the service URI:
    ///   POST tasks              body PrintRequest  -> 200 PrintTask
    ///   GET  tasks/{taskId}                        -> 200 PrintTask (status NotFound or 404 for an unknown task)
    /// An error status carries an FSprinterHttpErrorResponse body. With a key to send, every request has the
    /// header X-Kontur-Apikey.
    /// </summary>
    public class FSPrinterClientV3 : IFSPrinterClientV3
    {
        public FSPrinterClientV3(IStubApiKeyProvider apiKeyProvider, IHttpConnectorBase connector, Uri serviceUri, IJsonSerializerWrapper jsonSerializer, ILog log)
        {
            this.apiKeyProvider = apiKeyProvider ?? throw new ArgumentNullException(nameof(apiKeyProvider));
            this.jsonSerializer = jsonSerializer ?? throw new ArgumentNullException(nameof(jsonSerializer));
            invoker = new HttpConnectorInvoker(connector ?? throw new ArgumentNullException(nameof(connector)), serviceUri ?? throw new ArgumentNullException(nameof(serviceUri)));
            this.log = log;
        }

        public PrintTask CreateTask(PrintRequest request)
        {
            if(request == null)
                throw new ArgumentNullException(nameof(request));
            log?.Debug("Создание задачи печати в " + invoker.RootUri);
            return Invoke(CreateParams(tasksMethod, "POST"), jsonSerializer.Serialize(request));
        }

        public PrintTask GetTask(Guid taskId)
        {
            return Invoke(CreateParams(tasksMethod + "/" + taskId, "GET"), null);
        }

        private PrintTask Invoke(IHttpRequestParams requestParams, byte[] content)
        {
            var result = invoker.Invoke(requestParams, content);
            return jsonSerializer.Deserialize<PrintTask>(result.Data);
        }

        private IHttpRequestParams CreateParams(string remoteMethod, string webMethod)
        {
            var requestParams = new HttpRequestParams(remoteMethod) {WebMethod = webMethod, ContentType = jsonContentType, Accept = jsonContentType};
#pragma warning disable 618
            if(apiKeyProvider.UseApiKey)
#pragma warning restore 618
                requestParams.AddCustomHeader(apiKeyHeader, apiKeyProvider.GetApiKey().ToString());
            return requestParams;
        }

        private const string tasksMethod = "tasks";
        private const string jsonContentType = "application/json";
        private const string apiKeyHeader = "X-Kontur-Apikey";

        private readonly IStubApiKeyProvider apiKeyProvider;
        private readonly IJsonSerializerWrapper jsonSerializer;
        private readonly IHttpConnectorInvoker invoker;
        private readonly ILog log;
    }
}
