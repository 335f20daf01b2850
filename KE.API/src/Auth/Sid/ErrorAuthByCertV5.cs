/*
 * Error payload with only an AuthByCertError code, UnknownError by default.
 */
namespace KE.API.Auth.Sid
{
    internal struct ErrorAuthByCertV5
    {
        public AuthByCertError Code;
    }
}
