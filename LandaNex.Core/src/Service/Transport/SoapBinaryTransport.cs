/*
 * A binary transport whose exchange step sends the request bytes through the web service's
 * ExchangePackage call and returns the reply bytes.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport
{
    internal class SoapBinaryTransport : BinaryTransport
    {
        internal SoapBinaryTransport(IKEWebService webService)
        {
            this.webService = webService;
        }

        protected override byte[] DoExchange(byte[] data)
        {
            return webService.ExchangePackage(data);
        }

        private readonly IKEWebService webService;
    }
}
