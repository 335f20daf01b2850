/*
 * Turns HTTP error responses from the organizations service into HttpServiceException messages for
 * the user. It parses the body into message, code and incident number, then picks a text by status
 * code. Statuses 409, 403, 400 and 404 get specific texts. Any other status throws only when the
 * body parsed as a valid service error. Every exception thrown is marked as having handled the
 * response; returning without throwing leaves the caller's generic handling in charge.
 */
using System.Net;
using KE.API.Tools;
using TelnoVik.GARLENOR.LandaNex.Tools.Json;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport.Http.AbonentsService
{
    public class KEAbonentsExceptionHandler : IHttpExceptionHandler
    {
        /// <summary>
        /// Slot {0} is an optional lead sentence, {1} the server message, {2} the incident number
        /// and {3} the error code. The second format adds a fixed introduction naming the
        /// organizations service.
        /// </summary>
        private const string formatedErrorString = "{0}{1}\nНомер инцидента: {2}\nКод Ошибки: {3}";
        private const string formatedErrorStringWithIntroduction = "Ошибка при обращении к сервису организаций. {0}{1}\nНомер инцидента: {2}\nКод Ошибки: {3}";

        public void OnExceptionReceived(WebException exception, byte[] responseData)
        {
            var httpWebResponse = (HttpWebResponse)exception.Response;
            // With no response there is nothing to parse, so the handler returns without throwing.
            if (httpWebResponse == null)
                return;
            var parser = new KEHttpServiceExceptionResponseParser(new JsonSerializerWrapper(null), new HttpServiceErrorSerializer(), new LandaNexUrnDecoder());
            var response = parser.Parse(responseData, httpWebResponse.ContentType);
            var message = response.Message;
            var code = response.Code;
            var number = response.Number;

            // 409 Conflict means an organization with the given tax identifier pair already
            // exists.
            if (httpWebResponse.StatusCode == HttpStatusCode.Conflict)
                throw new HttpServiceException(string.Format(formatedErrorString, "Организация с данными ИНН-КПП уже существует.\n", message, number, code), true);
            if (httpWebResponse.StatusCode == HttpStatusCode.Forbidden)
                throw new HttpServiceException(string.Format(formatedErrorStringWithIntroduction, "У вас нет доступа на выполнение данной операции.\n", message, number, code), true);
            // For 400 the server's message is used when it is not blank; otherwise a generic
            // invalid-request text is used, and the lead slot stays empty.
            if (httpWebResponse.StatusCode == HttpStatusCode.BadRequest)
            {
                var errorMessage = !string.IsNullOrWhiteSpace(message) ? message : "Некорректные данные в запросе при обращении к сервису организаций.";
                throw new HttpServiceException(string.Format(formatedErrorStringWithIntroduction, "", errorMessage, number, code), true);
            }
            // 404 throws the NotFound subtype, so callers can catch not-found cases on their own.
            if (httpWebResponse.StatusCode == HttpStatusCode.NotFound)
                throw new NotFoundHttpServiceException(string.Format(formatedErrorString, "", message, number, code), true);
            // For any other status an exception is thrown only if the body parsed as a service
            // error; otherwise the method returns normally.
            if (response.Valid)
                throw new HttpServiceException(string.Format(formatedErrorString, "", message, number, code), true);
        }
    }
}
