/*
 * Encrypts a content byte array and returns the encrypted bytes.
 */
namespace TelnoVik.GARLENOR.Channel
{
    public interface IEncrypter
    {
        byte[] Encrypt(byte[] content);
    }
}
