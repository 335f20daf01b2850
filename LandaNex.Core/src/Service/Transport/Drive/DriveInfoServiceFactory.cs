/*
 * Creates a drive info service bound to one server account. Each call builds a JSON service
 * description retriever over an HTTP connector that uses AuthenticatorType.Sid. It then resolves
 * the drive URI for the account and passes the retriever, the URI, the abonent id and the user id
 * to DriveInfoService.
 */
using System;
using JetBrains.Annotations;
using KE.API.Drive;
using KE.API.KEService;
using KE.API.Tools.Http.Json;
using TelnoVik.GARLENOR.LandaNex.Core.Auth.Authenticators;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport;
using TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport.Http;
using TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport.UriProviders;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Drive
{
    public class DriveInfoServiceFactory : IDriveInfoServiceFactory
    {
        public DriveInfoServiceFactory(
            [NotNull] IConnectorsFactory connectorsFactory,
            [NotNull] IKEServiceJsonSerializerFactory jsonSerializerFactory,
            [NotNull] IDriveInfoServiceUriProvider uriProvider,
            [NotNull] IWebExceptionHandler webExceptionHandler)
        {
            this.connectorsFactory = connectorsFactory ?? throw new ArgumentNullException(nameof(connectorsFactory));
            this.jsonSerializerFactory = jsonSerializerFactory ?? throw new ArgumentNullException(nameof(jsonSerializerFactory));
            this.uriProvider = uriProvider ?? throw new ArgumentNullException(nameof(uriProvider));
            this.webExceptionHandler = webExceptionHandler ?? throw new ArgumentNullException(nameof(webExceptionHandler));
        }

        public IDriveInfoService CreateFor(IServerAccount account)
        {
            if (account == null)
                throw new ArgumentNullException(nameof(account));
            // A new connector and serializer are requested on every call, and the shared
            // webExceptionHandler is passed to the connector.
            var infoRetriever = new JsonServiceDescriptionRetriever(connectorsFactory.CreateHttpConnector(account, webExceptionHandler, AuthenticatorType.Sid), jsonSerializerFactory.Create());
            var driveUri = uriProvider.GetUri(account);
            // AbonentId and UserId are read from the account when the service is created, so the
            // service stays tied to that account's identifiers.
            return new DriveInfoService(infoRetriever, driveUri, account.AbonentId, account.UserId);
        }

        private readonly IConnectorsFactory connectorsFactory;
        private readonly IKEServiceJsonSerializerFactory jsonSerializerFactory;
        private readonly IDriveInfoServiceUriProvider uriProvider;
        private readonly IWebExceptionHandler webExceptionHandler;
    }
}
