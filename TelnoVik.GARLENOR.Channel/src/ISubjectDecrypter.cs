/*
 * Decrypts content addressed to a given recipient subject.
 */
namespace TelnoVik.GARLENOR.Channel
{
    public interface ISubjectDecrypter
    {
        byte[] Decrypt(byte[] encryptedContent, Subject recipient);
    }
}
