/*
 * Lists the recipients of encrypted content given either as raw bytes or as Base64 text; any
 * failure to decode or parse yields an empty array instead of an exception.
 */
using System;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.Cryptography.PKCS;
using TelnoVik.GARLENOR.LandaNex.Tools;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tool
{
    [Obsolete("use DecryptionCertificatesSerialNumbersExtractor")]
    public static class EncryptedContentHelper
    {
        public static IssuerAndSerialNumber[] GetRecipients(byte[] encryptedContent)
        {
            try
            {
                return new EncryptedContent(TryDecodeBase64(encryptedContent)).GetRecipients();
            }
            catch
            {
                return new IssuerAndSerialNumber[0];
            }
        }

        [NotNull]
        private static byte[] TryDecodeBase64(byte[] data)
        {
            try
            {
                // The bytes are read as Enc1251 text; if that text is not valid Base64,
                // FormatException sends the original bytes on unchanged.
                return Convert.FromBase64String(RussianEncodings.Enc1251.GetString(data));
            }
            catch (FormatException)
            {
                return data;
            }
        }
    }
}
