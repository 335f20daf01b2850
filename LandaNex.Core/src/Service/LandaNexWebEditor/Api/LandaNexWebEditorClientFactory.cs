/*
 * Builds a web editor API client for a server account by wiring per-call collaborators. These are
 * an HTTP connector with Sid authentication, a JSON serializer configured for
 * ServiceName.LandaNex, and a service-description URI getter rooted at the editor URI for the
 * account's server. The description retriever, the URI getter and the resulting client all share
 * the same connector and serializer, so description lookups and document requests use one
 * authentication and serialization setup.
 */
using KE.API.Tools.Http.Json;
using KE.API.Tools.Json;

using TelnoVik.GARLENOR.LandaNex.Core.Auth.Authenticators;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Service.ExternalServices;
using TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport;
using TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport.Http;
using TelnoVik.GARLENOR.LandaNex.Tools.Json;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.LandaNexWebEditor.Api
{
    public class LandaNexWebEditorClientFactory : IKELiteWebEditorClientFactory
    {
        [NotNull]
        private readonly IConnectorsFactory connectorsFactory;

        [NotNull]
        private readonly IWebExceptionHandler webExceptionHandler;

        [NotNull]
        private readonly IJsonSerializerSettingsFactory jsonSerializerSettingsFactory;

        [NotNull]
        private readonly IExternalServiceUriProviderHolder externalServiceUriProviderHolder;

        public LandaNexWebEditorClientFactory(
            [NotNull] IConnectorsFactory connectorsFactory,
            [NotNull] IWebExceptionHandler webExceptionHandler,
            [NotNull] IJsonSerializerSettingsFactory jsonSerializerSettingsFactory,
            [NotNull] IExternalServiceUriProviderHolder externalServiceUriProviderHolder)
        {
            this.connectorsFactory = connectorsFactory ?? throw new System.ArgumentNullException(nameof(connectorsFactory));
            this.webExceptionHandler = webExceptionHandler ?? throw new System.ArgumentNullException(nameof(webExceptionHandler));
            this.jsonSerializerSettingsFactory = jsonSerializerSettingsFactory ?? throw new System.ArgumentNullException(nameof(jsonSerializerSettingsFactory));
            this.externalServiceUriProviderHolder = externalServiceUriProviderHolder ?? throw new System.ArgumentNullException(nameof(externalServiceUriProviderHolder));
        }

        /// <summary>
        /// Nothing is cached: every call creates a new connector, serializer, URI getter and
        /// client, so callers that call Create per request pay that setup each time. A null account
        /// throws before any object is built.
        /// </summary>
        public IKELiteWebEditorClient Create(IServerAccount account)
        {
            if(account == null)
                throw new System.ArgumentNullException(nameof(account));

            var httpConnector = connectorsFactory.CreateHttpConnector(account, webExceptionHandler, AuthenticatorType.Sid);
            var jsonSerializerWrapper = new JsonSerializerWrapper(jsonSerializerSettingsFactory.CreateFor(ServiceName.LandaNex));
            var rootUri = GetRootUri(account);
            var serviceDescriptionRetriever = new JsonServiceDescriptionRetriever(httpConnector, jsonSerializerWrapper);
            var serviceDescriptionUriGetter = new JsonServiceDescriptionUriGetter(rootUri, serviceDescriptionRetriever, false);
            return new LandaNexWebEditorClient(serviceDescriptionUriGetter, httpConnector, jsonSerializerWrapper);
        }

        /// <summary>
        /// Looks up the URI provider for the account's ServerName through the holder's GetOrCreate
        /// and takes its LandaNexWebEditor entry as the root from which service descriptions are
        /// resolved.
        /// </summary>
        private System.Uri GetRootUri(IServerAccount account)
        {
            return externalServiceUriProviderHolder.GetOrCreate(account.ServerName).LandaNexWebEditor;
        }
    }
}
