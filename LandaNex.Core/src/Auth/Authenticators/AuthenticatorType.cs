/*
 * Names the two authenticator kinds, fixed at the numeric values 0 and 1.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Auth.Authenticators
{
    public enum AuthenticatorType
    {
        Token = 0,
        Sid = 1,
    }
}
