using TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport.Http;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Contacts
{
    // Исключение, возникающее при получении от сервиса "Контакты" ответа с кодом 500
    public class ContactsServerError : HttpServiceException
    {
        /// <summary>
        /// The third base argument is always false here. responseHandled tells the caller whether a
        /// message has already been given for the response.
        /// </summary>
        public ContactsServerError(string message, bool responseHandled = false)
            : base(message, responseHandled, false)
        {
        }
    }
}
