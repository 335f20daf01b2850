/*
 * Raised when fetching docflow metadata fails. Unlike the not-found variant, it passes false as
 * the first flag to the base class.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport.Http;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.DCMetaService
{
    public class DCMetaServerErrorException : HttpServiceException
    {
        public DCMetaServerErrorException()
            : base("Ошибка при получении метаданных документооборота", false, false)
        {
        }
    }
}
