/*
 * Reads the serial number and issuer name from an ASN.1 certificate node on each call. A node
 * whose tag class is context-specific is treated as a wrapper: the code goes to its subtype 0 and
 * then that node's subtype 1, where the plain certificate layout is read.
 */
using Copypasted.JetBrains.Annotations;

using TelnoVik.GARLENOR.Cryptography.AsnParser;

namespace TelnoVik.GARLENOR.Cryptography.PKCS
{
    internal class X509Certificate
    {
        internal X509Certificate([NotNull] AsnConstructedType type)
        {
            this.type = type;
        }

        [NotNull]
        public string GetSerialNumber()
        {
            // Any tag class other than ContextSpecific is read as a plain certificate.
            if(type.Id.Class == AsnTypeClass.ContextSpecific)
                return GetSerialNumberFromExtendedCertificate(type);
            return GetSerialNumberFromCertificate(type);
        }

        [NotNull]
        public AsnType Type
        {
            get {return type;}
        }

        [NotNull]
        private static string GetSerialNumberFromExtendedCertificate([NotNull] AsnConstructedType certificateRoot)
        {
            return GetSerialNumberFromCertificate(certificateRoot.GetConstructedSubtype(0).GetConstructedSubtype(1));
        }

        [NotNull]
        private static string GetSerialNumberFromCertificate([NotNull] AsnConstructedType certificateRoot)
        {
            // The serial is the first item that GetNonSpecificTypes returns from subtype 0's
            // sequence.
            var subTypes = ((AsnSequence)certificateRoot.GetConstructedSubtype(0)).GetNonSpecificTypes();
            if(subTypes.Length == 0)
                throw new BadFormatException();
            return ((AsnInteger)subTypes[0]).GetValue();
        }

        [NotNull]
        internal X501Name GetIssuerName()
        {
            // Unlike GetSerialNumber, this reads subtype 0 of the node without checking its tag
            // class. The issuer is item 2, so at least three items are needed.
            var subTypes = ((AsnSequence)type.GetConstructedSubtype(0)).GetNonSpecificTypes();
            if(subTypes.Length <= 2)
                throw new BadFormatException();
            return new X501Name((AsnSequence)subTypes[2]);
        }

        private readonly AsnConstructedType type;
    }
}
