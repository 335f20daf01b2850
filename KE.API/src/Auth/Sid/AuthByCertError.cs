/*
 * Error codes for authenticating by certificate: 201–205 and 503. An unset field defaults to
 * UnknownError (0).
 */
namespace KE.API.Auth.Sid
{
    public enum AuthByCertError
    {
        UnknownError = 0,
        CertRegisterFail = 201,
        CertNotValid = 202,
        CertUnreadable = 203,
        ConflictUserFromSession = 204,
        OrganizationIsLiquidated = 205,
        ServiceUnavailable = 503
    }
}
