/*
 * Turns an encrypted byte array back into plain content bytes.
 */
namespace TelnoVik.GARLENOR.Channel
{
    public interface IDecrypter
    {
        byte[] Decrypt(byte[] encryptedContent);
    }
}
