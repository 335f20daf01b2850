/*
 * Builds remote classification resource getters from two injected dependencies. Each Create call
 * asks the HTTP connector factory for a new connector and pairs it with the one shared zip
 * decompressor. Null dependencies are rejected in the constructor with ArgumentNullException.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport;
using TelnoVik.GARLENOR.LandaNex.Core.Tool.Compression;
// ReSharper disable CheckNamespace

namespace TelnoVik.GARLENOR.LandaNex.Core.Tool.Classification
{
    public class RemoteClassificationResourcesGetterFactory : IRemoteClassificationResourcesGetterFactory
    {
        public RemoteClassificationResourcesGetterFactory([NotNull] IEmptyAuthenticationHttpConnectorFactory httpConnectorFactory,
                                                          [NotNull] IZipDecompressor zipDecompressor)
        {
            this.httpConnectorFactory = httpConnectorFactory ?? throw new ArgumentNullException(nameof(httpConnectorFactory));
            this.zipDecompressor = zipDecompressor ?? throw new ArgumentNullException(nameof(zipDecompressor));
        }

        /// <summary>
        /// Each call gives a new getter and a new connector, and only the decompressor instance is
        /// reused across getters.
        /// </summary>
        public IRemoteClassificationResourcesGetter Create()
        {
            return new RemoteClassificationResourcesGetter(httpConnectorFactory.Create(), zipDecompressor);
        }

        private readonly IEmptyAuthenticationHttpConnectorFactory httpConnectorFactory;
        private readonly IZipDecompressor zipDecompressor;
    }
}
