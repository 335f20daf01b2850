/*
 * Reads the serial number and issuer name from a signer's ASN.1 node by walking constructed
 * subtype 1 again on each call, with no caching. If the item list is too short, BadFormatException
 * is thrown instead of an index error.
 */
using Copypasted.JetBrains.Annotations;

using TelnoVik.GARLENOR.Cryptography.AsnParser;

namespace TelnoVik.GARLENOR.Cryptography.PKCS
{
    internal class SignerInfo
    {
        public SignerInfo([NotNull] AsnConstructedType type)
        {
            this.type = type;
        }

        [NotNull]
        public string GetSerialNumber()
        {
            var subTypes = type.GetConstructedSubtype(1).Items;
            // The serial is item 1, so at least two items must be present.
            if(subTypes.Length <= 1)
                throw new BadFormatException();
            return ((AsnInteger)subTypes[1]).GetValue();
        }

        [NotNull]
        public X501Name GetIssuerName()
        {
            var subTypes = type.GetConstructedSubtype(1).Items;
            // The issuer name is item 0, so any non-empty list will do.
            if(subTypes.Length == 0)
                throw new BadFormatException();
            return new X501Name((AsnSequence)subTypes[0]);
        }

        public AsnConstructedType Type
        {
            get {return type;}
        }

        private readonly AsnConstructedType type;
    }
}
