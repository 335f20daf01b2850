/*
 * An HttpServiceException for not-found cases; its third base argument is always false.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport.Http
{
    public class NotFoundHttpServiceException : HttpServiceException
    {
        public NotFoundHttpServiceException(string message, bool responseHandled = false)
            : base(message, responseHandled, false)
        {
        }
    }
}
