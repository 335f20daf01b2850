/*
 * An HttpServiceException subtype whose constructor passes the message and responseHandled
 * (default false) on, fixing the base's third argument to false.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport.Http;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.AccessRights
{
    public class AccessRightsServerErrorException : HttpServiceException
    {
        public AccessRightsServerErrorException(string message, bool responseHandled = false)
            : base(message, responseHandled, false)
        {
        }
    }
}
