/*
 * Builds a printing-service client for one account. The HTTP connector comes from the connectors
 * factory with Sid authentication and the shared FSprinterHttpExceptionHandler. That handler makes
 * HTTP failures surface as FSPrinterServiceException subclasses, which PrintedFormsClient then
 * turns into failed results. The base address is the PrintService URI of the account's server,
 * taken from a uri-provider holder keyed by server name. Every Create call builds a new client and
 * a new JSON serializer. Reuse per account is handled one level up, by PrintedFormsClientFactory's
 * cache.
 */
using System;
using JetBrains.Annotations;
using KE.API.ApiKeyProviders;
using KE.API.FSPrinterV3;
using TelnoVik.GARLENOR.LandaNex.Core.Auth.Authenticators;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Service.ExternalServices;
using log4net;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.PrintedFormsService
{
    public class FSprinterClientFactory : IFSprinterClientFactory
    {
        /// <summary>
        /// All five dependencies are required; a null argument fails immediately with
        /// ArgumentNullException rather than later, when Create runs.
        /// </summary>
        public FSprinterClientFactory([NotNull] TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport.IConnectorsFactory connectorsFactory,
                                      [NotNull] IFSprinterHttpExceptionHandler fSprinterHttpExceptionHandler,
                                      [NotNull] IStubApiKeyProvider stubKeyProvider, [NotNull] IFSPrinterJsonSerializerFactory jsonSerializerFactory,
                                      [NotNull] IExternalServiceUriProviderHolder externalServiceUriProviderHolder)
        {
            if (connectorsFactory == null)
                throw new ArgumentNullException("connectorsFactory");
            if (fSprinterHttpExceptionHandler == null)
                throw new ArgumentNullException("fSprinterHttpExceptionHandler");
            if (stubKeyProvider == null)
                throw new ArgumentNullException("stubKeyProvider");
            if (jsonSerializerFactory == null)
                throw new ArgumentNullException("jsonSerializerFactory");
            if (externalServiceUriProviderHolder == null)
                throw new ArgumentNullException("externalServiceUriProviderHolder");
            this.connectorsFactory = connectorsFactory;
            this.fSprinterHttpExceptionHandler = fSprinterHttpExceptionHandler;
            this.stubKeyProvider = stubKeyProvider;
            this.jsonSerializerFactory = jsonSerializerFactory;
            this.externalServiceUriProviderHolder = externalServiceUriProviderHolder;
        }

        public IFSPrinterClientV3 Create(IAccount account)
        {
            if (account == null)
                throw new ArgumentNullException("account");
            // Passing the exception handler here routes all transport errors of this client
            // through OnExceptionReceived.
            var transport = connectorsFactory.CreateHttpConnector(account, fSprinterHttpExceptionHandler, AuthenticatorType.Sid);
            // The holder is asked by account.ServerName, so accounts on different servers get
            // different print-service URIs.
            var uriProvider = externalServiceUriProviderHolder.GetOrCreate(account.ServerName);
            // The stub key provider, transport, URI, fresh serializer and class logger are handed
            // to the client; this factory keeps no reference to the result.
            return new FSPrinterClientV3(stubKeyProvider, transport, uriProvider.PrintService, jsonSerializerFactory.Create(), log);
        }

        private readonly TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport.IConnectorsFactory connectorsFactory;
        private readonly IFSprinterHttpExceptionHandler fSprinterHttpExceptionHandler;
        private readonly IStubApiKeyProvider stubKeyProvider;
        private readonly IFSPrinterJsonSerializerFactory jsonSerializerFactory;
        private readonly IExternalServiceUriProviderHolder externalServiceUriProviderHolder;
        /// <summary>
        /// A static logger named "Core", shared by all factory instances and by every client they
        /// create.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger("Core");
    }
}
