/*
 * Turns HTTP errors from the docflow meta service into specific exceptions: 404 and 500 throw
 * their own exception types. A missing response or any other status returns without throwing.
 */
using System.Net;
using TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport.Http;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.DCMetaService
{
    public class DCMetaServiceExceptionHandler : IHttpExceptionHandler
    {
        public void OnExceptionReceived(WebException webException, byte[] responseData)
        {
            var response = (HttpWebResponse)webException.Response;
            if(response == null)
                return;
            if(response.StatusCode == HttpStatusCode.NotFound)
                throw new DCMetaNotFoundException();
            if(response.StatusCode == HttpStatusCode.InternalServerError)
                throw new DCMetaServerErrorException();
        }
    }
}
