/*
 * Raised when the requested docflow metadata does not exist. It passes a fixed Russian message and
 * the flags true and false to the HTTP service exception base.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport.Http;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.DCMetaService
{
    public class DCMetaNotFoundException : HttpServiceException
    {
        public DCMetaNotFoundException()
            : base("Запрошенные метаданные для ДО не найдены", true, false)
        {
        }
    }
}
