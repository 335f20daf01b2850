/*
 * Reads the address of another service with one GET, passing the enum value as the last route
 * segment, and the proxy decodes the answer directly as a Uri. No argument check is made, as an
 * enum value can never be null.
 */
using System;

using JetBrains.Annotations;

using Kontur.LandaNex.Api.Client.ServiceDescriptions;

namespace Kontur.LandaNex.Api.Client.V1.ExternalServices
{
    /// <summary>
    /// Addresses of the other services of the provider.
    /// </summary>
    public class ExternalServicesClient : ApiClientBase, IExternalServicesClient
    {
        public ExternalServicesClient([NotNull] string versionRelation, [NotNull] IServiceDescriptionUriGetter uriGetter, [NotNull] IApiClientProxy clientProxy)
            : base(versionRelation, uriGetter, clientProxy)
        {
        }

        [NotNull]
        public Uri GetUriFor(ExternalServiceName externalServiceName)
        {
            return ClientProxy.Get<Uri>(Route("external-services", externalServiceName));
        }
    }
}
