/*
 * Immutable holder for an error response's number, message and code plus a Valid flag. Every value
 * is set once through the constructor and stored as given.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport.Http
{
    public class KEHttpServiceExceptionResponse
    {
        public KEHttpServiceExceptionResponse(string number, string message, string code, bool valid)
        {
            Number = number;
            Message = message;
            Code = code;
            Valid = valid;
        }

        public string Number { get; private set; } // номер ошибки
        public string Message { get; private set; } // сообщение об ошибке
        public string Code { get; private set; } // код ошибки
        public bool Valid { get; private set; }
    }
}
