/*
 * Encrypts content for any number of recipient subjects; the Format3 serializer passes two.
 */
namespace TelnoVik.GARLENOR.Channel
{
    public interface ISubjectEncrypter
    {
        byte[] Encrypt(byte[] content, params Subject[] recipients);
    }
}
