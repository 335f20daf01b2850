/*
 * Parses PKCS#7 encrypted content from bytes or a stream into an ASN.1 sequence and checks that
 * its first plain item is the enveloped-data OID. The parsed sequence is kept for GetRecipients,
 * which follows the context-specific [0] item down to the recipient set and collects certificate
 * serial numbers. Format problems found along the way are reported as BadFormatException with one
 * shared message.
 */
using System.Collections.Generic;
using System.IO;
using Copypasted.JetBrains.Annotations;
using TelnoVik.GARLENOR.Cryptography.AsnParser;

namespace TelnoVik.GARLENOR.Cryptography.PKCS
{
    /// <summary>
    /// Encrypted PKCS#7 content (OID 1.2.840.113549.1.7.3), read for its recipients.
    /// </summary>
    public class EncryptedContent
    {
        public EncryptedContent([NotNull] byte[] data)
            : this(new MemoryStream(data))
        {
        }

        public EncryptedContent([NotNull] Stream data)
        {
            try
            {
                // The `as` cast gives null for a root that is not a sequence, and the check below
                // turns that into BadFormatException.
                type = AsnTypeFactory.LoadType(data) as AsnSequence;
                if(type == null || type.GetNonSpecificTypes().Length == 0 ||
                   ((AsnOid)type.GetNonSpecificTypes()[0]).GetValue() != "1.2.840.113549.1.7.3")
                {
                    throw new BadFormatException(defaultMessage);
                }
            }
            catch(AsnFormatException exception)
            {
                // Parser errors are rewrapped with the original kept as the inner exception.
                throw new BadFormatException(defaultMessage, exception);
            }
        }

        /// <summary>
        /// Recipients named by issuer and serial number; those named by key identifier are skipped.
        /// </summary>
        [NotNull]
        public IssuerAndSerialNumber[] GetRecipients()
        {
            var envelopedData = type.FindContextSpecificType(0);
            if(envelopedData == null)
                throw new BadFormatException(defaultMessage);
            // Item 1 of this sequence holds the recipient infos read below; fewer than two items
            // is a format error.
            var items = ((AsnSequence)envelopedData.GetConstructedSubtype(0)).GetNonSpecificTypes();
            if(items.Length <= 1)
                throw new BadFormatException(defaultMessage);
            var result = new List<IssuerAndSerialNumber>();
            foreach(var recipientInfo in ((AsnConstructedType)items[1]).Items)
            {
                // A recipient entry that is not a sequence gets no items and is skipped.
                var recipientItems = recipientInfo is AsnSequence sequence ? sequence.GetNonSpecificTypes() : new AsnType[0];
                if(recipientItems.Length > 1 && recipientItems[1] is AsnSequence issuerAndSerialNumber)
                {
                    var issuerAndSerialNumberItems = issuerAndSerialNumber.Items;
                    // Only item 1, when it is an integer, becomes the recipient's serial number;
                    // other items are not read.
                    if(issuerAndSerialNumberItems.Length > 1 && issuerAndSerialNumberItems[1] is AsnInteger serialNumber)
                        result.Add(new IssuerAndSerialNumber(serialNumber.GetValue()));
                }
            }
            return result.ToArray();
        }

        private const string defaultMessage = "Неверный формат зашифрованных данных.";
        private readonly AsnSequence type;
    }
}
