/*
 * Parses a provider protocol from a stream or a byte array with the library
 * ProviderProtocolFactory. It then converts the result into the program's own
 * LandaNexProviderProtocol through an injected converter.
 */
using System;
using System.IO;
using TelnoVik.Formats.ProviderProtocol;
using TelnoVik.GARLENOR.LandaNex.Tools.Formats.Converters;
using TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data;
using ProviderProtocol = TelnoVik.Formats.ProviderProtocol.ProviderProtocol;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Formats
{
    public class LandaNexProviderProtocolFactory : IKELiteProviderProtocolFactory
    {
        /// <summary>
        /// Wires the default converter chain: a ProviderProtocolConverter built over a
        /// CheckResultConverter.
        /// </summary>
        public LandaNexProviderProtocolFactory()
            : this(new ProviderProtocolConverter(new CheckResultConverter()))
        {
        }

        public LandaNexProviderProtocolFactory([NotNull] IProviderProtocolConverter providerProtocolConverter)
        {
            if (providerProtocolConverter == null)
                throw new ArgumentNullException(nameof(providerProtocolConverter));

            this.providerProtocolConverter = providerProtocolConverter;
        }

        public LandaNexProviderProtocol Create(Stream content)
        {
            // A new library factory is made on each call; content is not checked here and goes to
            // the library together with the null second argument as given.
            var providerProtocolFactory = new ProviderProtocolFactory();
            var providerProtocol = providerProtocolFactory.Create(content, null);
            return providerProtocolConverter.ToLandaNexProviderProtocol(providerProtocol);
        }

        public LandaNexProviderProtocol Create(byte[] content)
        {
            var providerProtocolFactory = new ProviderProtocolFactory();
            // Same flow as the stream overload, using the library's byte-array entry point.
            var providerProtocol = providerProtocolFactory.Create(content);
            return providerProtocolConverter.ToLandaNexProviderProtocol(providerProtocol);
        }

        private readonly IProviderProtocolConverter providerProtocolConverter;
    }
}
