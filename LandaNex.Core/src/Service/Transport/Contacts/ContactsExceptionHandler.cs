/*
 * Turns an HTTP 500 reply from the Contacts service into a ContactsServerError marked as handled;
 * any other status, or a failure that has no HTTP response, returns without throwing.
 */
using System.Net;
using TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport.Http;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Contacts
{
    public class ContactsExceptionHandler : IContactsExceptionHandler
    {
        public void OnExceptionReceived(WebException webException, byte[] responseData)
        {
            var webResponse = webException.Response as HttpWebResponse;
            if (webResponse == null)
                return;

            if (webResponse.StatusCode == HttpStatusCode.InternalServerError)
                throw new ContactsServerError("Непредвиденная ошибка при запросе контролирующих органов.", responseHandled: true);
        }
    }
}
