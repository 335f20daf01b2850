/*
 * Sends one package to the server for an account and returns the reply package. The package is
 * serialized with the Format3 transformer and exchanged as bytes over a SOAP binary transport
 * built on the account's web service. The reply is then deserialized for the given subject, and
 * both request and reply are logged at debug level.
 */
using System;
using log4net;
using TelnoVik.GARLENOR.Channel;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport;
using TelnoVik.GARLENOR.LandaNex.Core.Tool;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport
{
    public class PackageTransport : IPackageTransport
    {
        public PackageTransport(IWebTransportFactory webTransportFactory, IPackageTransformerFormat3 packageTransformer)
        {
            this.webTransportFactory = webTransportFactory;
            this.packageTransformer = packageTransformer;
        }

        public Package Exchange(IServerAccount account, Subject self, Package package)
        {
            Log4netIntroducer.Introduce(logger, GetType());

            logger.Debug(package);

            byte[] data = packageTransformer.Serialize(package);
            var soapBinaryTransport = new SoapBinaryTransport(webTransportFactory.CreateWebService(account));
            byte[] resultBytes = soapBinaryTransport.Exchange(data);
            // An empty reply means there is no answer package, and null is returned instead of
            // attempting to deserialize.
            if(resultBytes.Length == 0)
                return null;
            Package resultPackage;
            // Only deserialization failures are wrapped in PackageTransportException. Errors from
            // serializing or from the exchange itself propagate unchanged.
            try
            {
                resultPackage = packageTransformer.Deserialize(resultBytes, self);
            }
            catch(Exception error)
            {
                throw new PackageTransportException(error);
            }
            logger.Debug(resultPackage);
            return resultPackage;
        }

        private static readonly ILog logger = LogManager.GetLogger("PackageTransport");
        private readonly IWebTransportFactory webTransportFactory;
        private readonly IPackageTransformerFormat3 packageTransformer;
    }
}
