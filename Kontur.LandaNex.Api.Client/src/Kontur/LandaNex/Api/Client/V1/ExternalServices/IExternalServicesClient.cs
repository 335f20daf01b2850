using System;

using JetBrains.Annotations;

namespace Kontur.LandaNex.Api.Client.V1.ExternalServices
{
    public interface IExternalServicesClient
    {
        /// <summary>
        /// GET {v1}/external-services/{externalServiceName}: the address as a JSON string.
        /// </summary>
        [NotNull]
        Uri GetUriFor(ExternalServiceName externalServiceName);
    }
}
