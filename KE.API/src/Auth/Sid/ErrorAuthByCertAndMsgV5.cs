/*
 * Error payload that pairs an AuthByCertError code with a message string.
 */
namespace KE.API.Auth.Sid
{
    internal struct ErrorAuthByCertAndMsgV5
    {
        public AuthByCertError Code;

        public string Message;
    }
}
