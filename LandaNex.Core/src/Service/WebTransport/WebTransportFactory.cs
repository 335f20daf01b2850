/*
 * Builds client objects for the KE and Extern APIs for an account. Each method gets an HTTP
 * connector from the connectors factory with a service-specific exception handler. It then finds
 * the service address through the external-service URI provider for the server or through the
 * server's root service description. Finally it wraps the connector and address in the client
 * class. Methods taking an IAccount call CheckIsUpdated first, while those taking an
 * IServerAccount do not.
 */
using System;
using JetBrains.Annotations;
using log4net;
using RoboContainer.Infection;
using TelnoVik.GARLENOR.LandaNex.Core.Auth.Authenticators;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Service.AutoUpdate;
using TelnoVik.GARLENOR.LandaNex.Core.Service.ExternalServices;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.ExternApi.Exceptions;
using TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport.Http;
using TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport.Http.AbonentsService;
using TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport.Soap;
using TelnoVik.GARLENOR.LandaNex.Tools.Json;
using KE.API.AbonentsService;
using KE.API.AbonentsService.ActualAbonentHost;
using KE.API.AbonentsService.OrganizationStatInfo;
using KE.API.AbonentsService.Users;
using KE.API.ApiKeyProviders;
using KE.API.ExternApiService;
using KE.API.ExternDocflowServiceV2;
using KE.API.KEService;
using KE.API.Tools;
using KE.API.Tools.Http;
using KE.API.Tools.Http.Xml;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport
{
    public class WebTransportFactory : IWebTransportFactory
    {
        private readonly IAutoUpdatesChecker autoUpdatesChecker;
        private readonly IConnectorsFactory connectorsFactory;
        private readonly IKEServiceRootDescriptionRetriever keHttpServiceDescriptionRetriever;
        private readonly IJsonSerializerWrapper jsonSerializerWrapper;
        private readonly ICheckTaskResponseHeadersExtractor checkTaskResponseHeadersExtractor;

        private readonly IExternalServiceUriProviderHolder externalServiceUriProviderHolder;
        private readonly IAuthenticatorFactory authenticatorFactory;

        /// <summary>
        /// Created once per factory and passed to both Extern API services.
        /// </summary>
        private readonly ExternApiKeyProvider externApiKeyProvider = new ExternApiKeyProvider();

        [UsedImplicitly]
        [ContainerConstructor]
        public WebTransportFactory([NotNull] IAutoUpdatesChecker autoUpdatesChecker,
            [NotNull] IConnectorsFactory connectorsFactory,
            [NotNull] IKEServiceRootDescriptionRetriever keHttpServiceDescriptionRetriever,
            [NotNull] IJsonSerializerWrapper jsonSerializerWrapper,
            [NotNull] ICheckTaskResponseHeadersExtractor checkTaskResponseHeadersExtractor,
            [NotNull] IExternalServiceUriProviderHolder externalServiceUriProviderHolder,
            [NotNull] IAuthenticatorFactory authenticatorFactory)
        {
            // Every dependency is required; a null one throws ArgumentNullException naming it.
            if(autoUpdatesChecker == null)
                throw new ArgumentNullException("autoUpdatesChecker");
            if(connectorsFactory == null)
                throw new ArgumentNullException("connectorsFactory");
            if(keHttpServiceDescriptionRetriever == null)
                throw new ArgumentNullException("keHttpServiceDescriptionRetriever");
            if(jsonSerializerWrapper == null)
                throw new ArgumentNullException("jsonSerializerWrapper");
            if (checkTaskResponseHeadersExtractor == null) 
                throw new ArgumentNullException("checkTaskResponseHeadersExtractor");
            if (externalServiceUriProviderHolder == null)
                throw new ArgumentNullException("externalServiceUriProviderHolder");

            this.autoUpdatesChecker = autoUpdatesChecker;
            this.connectorsFactory = connectorsFactory;
            this.keHttpServiceDescriptionRetriever = keHttpServiceDescriptionRetriever;
            this.jsonSerializerWrapper = jsonSerializerWrapper;
            this.checkTaskResponseHeadersExtractor = checkTaskResponseHeadersExtractor;
            this.externalServiceUriProviderHolder = externalServiceUriProviderHolder;
            this.authenticatorFactory = authenticatorFactory ?? throw new ArgumentNullException(nameof(authenticatorFactory));
        }

        /// <summary>
        /// Only this method asks for the Token authenticator. The same connector is used to read
        /// the Extern API description at the provider's DCApiV1 address before the service is
        /// built.
        /// </summary>
        public IExternApiService CreateExternApiService(IAccount account)
        {
            account.CheckIsUpdated();
            IHttpConnector httpConnector = connectorsFactory.CreateHttpConnector(account,
                new ExternApiHttpServiceExceptionHandler(), AuthenticatorType.Token);
            
            var serverUrlProvider = externalServiceUriProviderHolder.GetOrCreate(account.ServerName);

            var externApiServiceDescription = new ServiceDescriptionRetrieverBase<IXmlServiceDescription>(new XmlServiceDescriptionRetriever(httpConnector))
                .Get<KE.API.TransportObjects.ExternApiServiceDescription>(serverUrlProvider.DCApiV1);

            return new ExternApiService(externApiKeyProvider, httpConnector, externApiServiceDescription, LogManager.GetLogger("KEWebService"));
        }

        /// <summary>
        /// Uses the default Sid authenticator and reads no description: the provider's DCApiV2
        /// address goes straight to the service, together with the check-task response header
        /// extractor.
        /// </summary>
        public IExternDocflowsApiV2Service CreateExternApiV2Service(IAccount account)
        {
            account.CheckIsUpdated();
            var httpConnector = connectorsFactory.CreateHttpConnector(account, new ExternApiV2HttpServiceExceptionHandler());

            var serverUriProvider = externalServiceUriProviderHolder.GetOrCreate(account.ServerName);
            return new ExternDocflowsApiV2Service(externApiKeyProvider, serverUriProvider.DCApiV2, httpConnector, checkTaskResponseHeadersExtractor, LogManager.GetLogger("KEWebService"));
        }

        /// <summary>
        /// No exception handler is attached. When the root description has no "actual-abonent-host"
        /// link or its href is empty, a stub getter is returned. The connector is still created
        /// first, so the certificate check runs in either case.
        /// </summary>
        public IActualAbonentHostGetter CreateActualAbonentHostGetter(IServerAccount account)
        {
            IHttpConnector httpConnector = connectorsFactory.CreateHttpConnector(account, null);
            var description = keHttpServiceDescriptionRetriever.Get(account);
            string url = description.FindLink("actual-abonent-host")?.HRef;
            if(string.IsNullOrEmpty(url))
                return new ActualAbonentHostGetterStub();
            return new ActualAbonentHostGetter(httpConnector, jsonSerializerWrapper, url);
        }

        /// <summary>
        /// The address comes from the root description's "kewebservice" link, or is the server's
        /// default one; calls carry the account's abonent and user and are authenticated by Sid.
        /// </summary>
        public IKEWebService CreateWebService(IServerAccount account)
        {
            string url = keHttpServiceDescriptionRetriever.Get(account).FindLink("kewebservice")?.HRef;
            var proxy = new KeWebServiceProxyWrapper(authenticatorFactory.Create(AuthenticatorType.Sid, account))
                {
                    Url = string.IsNullOrEmpty(url) ? $"https://{account.ServerName}/soap/KEWebService.asmx" : url,
                    AbonentId = account.AbonentId,
                    UserId = account.UserId
                };
            return new KEWebService(proxy);
        }

        /// <summary>
        /// The abonents service is found by the root description's "abonents" link; its own
        /// description gives the users and administrators' certificates collections.
        /// </summary>
        public IKEAbonentsHttpService CreateAbonentsHttpService(IAccount account)
        {
            account.CheckIsUpdated();
            IHttpConnector httpConnector = connectorsFactory.CreateHttpConnector(account, new KEAbonentsExceptionHandler());
            var rootDescription = keHttpServiceDescriptionRetriever.Get(account);
            var description = new ServiceDescriptionRetrieverBase<IXmlServiceDescription>(new XmlServiceDescriptionRetriever(httpConnector))
                .Get<KEAbonentsHttpServiceDescription>(new Uri(rootDescription.GetLinkHref("abonents")));
            // The administrators' certificates link is optional: when it is absent or empty, no
            // invoker is created and null is passed, while the users link is read with
            // GetLinkHref.
            string adminCertsUrl = description.FindLink(KEAbonentsHttpServiceDescription.LinkRelations.AdminCertificates)?.HRef;
            // One decoder instance is shared by the three adapters, and the same connector backs
            // the service and both invokers.
            var urnDecoder = new LandaNexUrnDecoder();
            return new KEAbonentsHttpService(httpConnector,
                                             new UserInfoAdapter(urnDecoder),
                                             new OrganizationInfoAdapter(urnDecoder),
                                             new OrganizationStatInfoAdapter(urnDecoder),
                                             new HttpConnectorInvoker(httpConnector, new Uri(description.GetLinkHref(KEAbonentsHttpServiceDescription.LinkRelations.Users))),
                                             string.IsNullOrEmpty(adminCertsUrl) ? null : new HttpConnectorInvoker(httpConnector, new Uri(adminCertsUrl)),
                                             jsonSerializerWrapper);
        }
    }
}
