/*
 * Returns the Base64 text of the MD5 hash of the string's bytes in Encoding.Default, which is
 * always 24 characters.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tool
{
    public class MD5Encryptor : IStringEncryptor
    {
        public string Encrypt(string str)
        {
            return Convert.ToBase64String(new MD5CryptoServiceProvider().ComputeHash(Encoding.Default.GetBytes(str)));
        }
    }
}
