/*
 * Says whether signing produced a bare signature or the content together with its signature.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport.Modern.Signing.Services
{
    public enum SigningResultType
    {
        Signature,
        ContentWithSignature
    }
}
