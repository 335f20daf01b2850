/*
 * Creates the signing-only service and can be asked to try streaming.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport
{
    public interface ITrustworthySignCryptServiceFactory
    {
        ITrustworthySignCryptService Create(bool tryUseStreaming);
    }
}
