/*
 * Reads the serial numbers of the recipients of encrypted content by parsing its stream as
 * EncryptedContent and dropping blank serials. A null content still throws, because that check is
 * outside the try. Any failure while reading or parsing yields an empty array, so callers cannot
 * tell unreadable input from content with no recipients.
 */
using System;
using System.Linq;
using TelnoVik.GARLENOR.Cryptography.PKCS;
using TelnoVik.GARLENOR.LandaNex.Tools.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport.Modern.Encryption.Tools
{
    public class DecryptionCertificatesSerialNumbersExtractor : IDecryptionCertificatesSerialNumbersExtractor
    {
        public string[] ExtractFrom(IDataWithSize content)
        {
            if (content == null)
                throw new ArgumentNullException(nameof(content));

            try
            {
                // The stream is disposed after the recipients have been read, including when
                // parsing throws.
                using (var stream = content.GetStream())
                {
                    var recipients = new EncryptedContent(stream).GetRecipients();
                    return recipients
                        .Select(x => x.SerialNumber)
                        .Where(x => !string.IsNullOrWhiteSpace(x))
                        .ToArray();
                }
            }
            catch
            {
                // Every exception is swallowed here, including ones that are not parse errors.
                return new string[0];
            }
        }
    }
}
