/*
 * Raised when authentication cannot finish, with an optional inner exception carrying the cause.
 */
namespace KE.API.Auth.Common
{
    using System;

    public class AuthenticationException : Exception
    {
        public AuthenticationException(string message) : base(message)
        {
        }

        public AuthenticationException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
