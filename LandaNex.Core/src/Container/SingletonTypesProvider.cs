/*
 * Supplies a fixed table that maps service interface types to the concrete classes a container
 * should register as one shared instance each. The public property hands out a single cached
 * table, built on first use by the private factory method, and nothing else in the class touches
 * the backing field. The entries cover NHibernate sessions, the job queue, notifications,
 * certificates and crypto, web transport, reporting clients, JSON serializer factories, API keys
 * and authentication helpers. To add a binding, add one interface and class pair to the
 * initializer; each interface may appear only once as a key. Nothing here checks that a value type
 * actually implements its key, so a mismatched pair is not caught when the table is built.
 */
using System;
using System.Collections.Generic;

using KE.API.ApiKeyProviders;
using KE.API.Auth.Proxy;
using KE.API.Auth.Token;
using KE.API.Auth.Tools;
using KE.API.ExternDocflowServiceV2;
using KE.API.ExternDocflowServiceV2.TransportObjects;
using KE.API.FSPrinterV3;
using KE.API.KEService;
using KE.API.RichReporting;
using KE.API.Tools.Json;

using NHibernate.Util;

using Reporting.Api.Client;

using TelnoVik.GARLENOR.LandaNex.Core.Service;
using TelnoVik.GARLENOR.LandaNex.Core.Service.AutoProcessing.AutoExport;
using TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport;
using TelnoVik.GARLENOR.LandaNex.Core.Service.LandaNexApi;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NH;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Notification;
using TelnoVik.GARLENOR.LandaNex.Core.Service.RichReporting;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.AccessRights;
using TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport;
using TelnoVik.GARLENOR.LandaNex.Core.Settings;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks;
using TelnoVik.GARLENOR.LandaNex.Core.Tool;
using TelnoVik.GARLENOR.LandaNex.Core.Tool.CertificatesInquiring;
using TelnoVik.GARLENOR.LandaNex.Tools.Classification;

namespace TelnoVik.GARLENOR.LandaNex.Core.Container
{
    /// <summary>
    /// Interface-to-implementation bindings that are meant to resolve to a single shared instance
    /// per container.
    /// </summary>
    public static class SingletonTypesProvider
    {
        /// <summary>
        /// Each key is an interface type and its value is the class to instantiate for it, for
        /// example IJobQueueManager mapping to JobQueueManager. The first read runs Create, so a
        /// duplicate key, or a listed type that cannot be loaded, surfaces as an exception from
        /// this getter. If Create throws, the field stays null, and every later read runs Create
        /// again and fails the same way rather than returning a partial table.
        /// </summary>
        public static IDictionary<Type, Type> InterfaceToImplementationMap
        {
            // Built lazily on first access and cached; two threads racing here may each create a
            // map, but the contents are identical.
            get { return interfaceToImplementationMap ?? (interfaceToImplementationMap = Create()); }
        }

// ReSharper disable FunctionComplexityOverflow
        private static IDictionary<Type, Type> Create()
        {
            // Read-only wrapper; adding the same interface twice throws ArgumentException from the
            // Dictionary initializer when the map is first built.
            return new UnmodifiableDictionary<Type, Type>(
                new Dictionary<Type, Type>
                    {
                            {
                                    typeof(IOncePerRuntimeActionExecuter),
                                    typeof(OncePerRuntimeActionExecuter)
                            },
                            {
                                    typeof(IAccessRightsInquirerFactory),
                                    typeof(AccessRightsInquirerFactory)
                            },
                            {
                                    typeof(IX509CertificateRetriever),
                                    typeof(X509CertificateRetriever)
                            },
                            {
                                    typeof(ICertificatesCache),
                                    typeof(CertificatesCache)
                            },
                            {
                                    typeof(IKELiteApiClientFactory),
                                    typeof(LandaNexApiClientFactory)
                            },
                            {
                                    typeof(IDocumentExporter),
                                    typeof(DocumentExporter)
                            },
                            {
                                    typeof(ICryptFactory),
                                    typeof(CryptFactory)
                            },
                            {
                                    typeof(IJobQueueManager),
                                    typeof(JobQueueManager)
                            },
                            {
                                    typeof(INotificationBus),
                                    typeof(NotificationBus)
                            },
                            {
                                    // Фабрика сессий
                                    typeof(INHibernateServiceFactory),
                                    typeof(NHibernateServiceFactory)
                            },
                            {
                                    typeof(IWebTransportFactory),
                                    typeof(WebTransportFactory)
                            },
                            {
                                    typeof(IConnectorsFactory),
                                    typeof(ConnectorsFactory)
                            },
                            {
                                    typeof(Data.DocumentCirculations.IFormatsDocumentGetter),
                                    typeof(Data.DocumentCirculations.FormatsDocumentGetter)
                            },
                            {
                                    typeof(IOperatorsSettingsProvider),
                                    typeof(OperatorsSettingsProvider)
                            },
                            {
                                    typeof(IUpdatableClassificationProvider),
                                    typeof(LazyUpdatableClassificationProvider)
                            },
                            {
                                    typeof(IKEServiceUrl),
                                    typeof(KEServiceUrl)
                            },
                            {
                                    typeof(ICertificateFilter),
                                    typeof(CertificateValidFilter)
                            },
                            {
                                    typeof(IApiKeyProvider),
                                    typeof(ExternApiKeyProvider)
                            },
                            {
                                    typeof(IStubApiKeyProvider),
                                    typeof(StubApiKeyProvider)
                            },
                            {
                                    typeof(IFSPrinterJsonSerializerFactory),
                                    typeof(FSPrinterJsonSerializerFactory)
                            },
                            {
                                    typeof(IKEServiceJsonSerializerFactory),
                                    typeof(KEServiceJsonSerializerFactory)
                            },
                            {
                                    typeof(ICheckTaskResponseHeadersExtractor),
                                    typeof(CheckTaskResponseHeadersExtractor)
                            },
                            {
                                    typeof(IReportingApiClientConfigurationProvider),
                                    typeof(ReportingApiClientConfigurationProvider)
                            },
                            {
                                    typeof(IReportingApiClientFactory),
                                    typeof(ReportingApiClientFactory)
                            },
                            {
                                    typeof(IReportingApiClientHolder),
                                    typeof(ReportingApiClientHolder)
                            },
                            {
                                    typeof(IReportingClient),
                                    typeof(ReportingClient)
                            },
                            {
                                    typeof(IInstanceIdStorage),
                                    typeof(InstanceIdStorageImpl)
                            },
                            {
                                    typeof(IJsonSerializerSettingsFactory),
                                    typeof(JsonSerializerSettingsFactory)
                            },
                            {
                                    typeof(IAuthenticationExceptionDetector),
                                    typeof(AuthenticationExceptionDetector)
                            },
                            {
                                    typeof(IAuthorizationDataCredentialsGetter),
                                    typeof(AuthorizationDataCredentialsGetter)
                            },
                            {
                                    typeof(IAuthTypeDetector),
                                    typeof(AuthTypeDetector)
                            },
                            {
                                    typeof(ITokenParser),
                                    typeof(TokenParser)
                            },
                            {
                                    typeof(IProxyAuthenticationExceptionDetector),
                                    typeof(ProxyAuthenticationExceptionDetector)
                            },
                    });
        }
// ReSharper restore FunctionComplexityOverflow

        private static IDictionary<Type, Type> interfaceToImplementationMap;
    }
}
