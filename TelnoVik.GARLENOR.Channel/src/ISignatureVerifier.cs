/*
 * Checks signature bytes against the content they sign; it returns no result value.
 */
namespace TelnoVik.GARLENOR.Channel
{
    public interface ISignatureVerifier
    {
        void VerifySignatures(byte[] content, byte[] signatures);
    }
}
