/*
 * Callback for a failed contacts web request, given the WebException and raw reply bytes.
 */
using System.Net;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Contacts
{
    public interface IContactsExceptionHandler
    {
        void OnExceptionReceived(WebException webException, byte[] responseData);
    }
}
