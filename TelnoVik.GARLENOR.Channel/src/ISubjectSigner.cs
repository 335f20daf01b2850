/*
 * Signs content on behalf of a given subject; both serializers sign the package description as
 * ImmediateSender.
 */
namespace TelnoVik.GARLENOR.Channel
{
    public interface ISubjectSigner
    {
        byte[] SignData(byte[] content, Subject signer);
    }
}
