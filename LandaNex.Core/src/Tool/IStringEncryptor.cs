/*
 * Encrypts a string and returns the encrypted string.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Tool
{
    public interface IStringEncryptor
    {
        string Encrypt(string str);
    }
}
