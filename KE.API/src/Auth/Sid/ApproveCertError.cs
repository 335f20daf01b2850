/*
 * Error codes for approving a certificate: 301–308 for specific failures, 503 for service
 * unavailable, and 0, the enum's default, for unknown.
 */
namespace KE.API.Auth.Sid
{
    public enum ApproveCertError
    {
        UnknownError = 0,
        CreateSessionError = 301,
        RndBytesNotFound = 302,
        RndBytesExpired = 303,
        UnknownCertificate = 304,
        WrongKey = 305,
        WrongUser = 306,
        SessionNotFound = 307,
        BadSid = 308,
        ServiceUnavailable = 503
    }
}
