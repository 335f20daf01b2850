/*
 * Parses a PKCS#7 ContentInfo of type signedData into an ASN.1 sequence, lets callers read and
 * replace its signer infos and certificates, and serializes the result back to DER. All access
 * goes through GetSignedDataType, which takes the [0]-tagged content and its first constructed
 * child. In that child, the signer infos are the fourth untagged item and the certificates are its
 * [0] field. Replacements edit the tree in place with clones of the given items. Format problems
 * come out as BadFormatException.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Copypasted.JetBrains.Annotations;
using TelnoVik.GARLENOR.Cryptography.AsnParser;

namespace TelnoVik.GARLENOR.Cryptography.PKCS
{
    internal class SignedData : ICloneable
    {
        [NotNull]
        public object Clone()
        {
            return new SignedData(this);
        }

        private SignedData([NotNull] SignedData signedData)
        {
            // Copy constructor used by Clone: the new object holds a clone of the root sequence,
            // not the same instance, so SplitSignatures can edit one copy per signer.
            type = (AsnSequence)signedData.type.Clone();
        }

        public SignedData([NotNull] byte[] data)
        {
            try
            {
                // The first untagged item must be the signedData OID 1.2.840.113549.1.7.2. A root
                // that is not a sequence, or an empty sequence, gives BadFormatException.
                type = AsnTypeFactory.LoadType(new MemoryStream(data)) as AsnSequence;
                if(type == null || type.GetNonSpecificTypes().Length == 0 ||
                   ((AsnOid)type.GetNonSpecificTypes()[0]).GetValue() != "1.2.840.113549.1.7.2")
                {
                    throw BadFormat();
                }
            }
            catch(AsnFormatException exception)
            {
                // Parser errors are wrapped so that callers see one exception type, with the cause
                // kept as the inner exception.
                throw BadFormat(exception);
            }
        }

        [NotNull]
        public X509Certificate[] GetCertificates()
        {
            var container = FindCertificatesContainer();
            // The certificates field is optional in SignedData, so a missing [0] field yields an
            // empty array.
            if(container == null)
                return new X509Certificate[0];
            var result = new List<X509Certificate>();
            foreach(AsnConstructedType certificateType in container.Items)
            {
                result.Add(new X509Certificate(certificateType));
            }
            return result.ToArray();
        }

        [NotNull]
        public X509Certificate[] GetCertificates([NotNull] string serialNumber)
        {
            var result = new List<X509Certificate>();
            foreach(var x509Certificate in GetCertificates())
            {
                // Serial numbers match as exact strings, so their case and leading zeros must
                // agree.
                if(x509Certificate.GetSerialNumber() == serialNumber)
                    result.Add(x509Certificate);
            }
            return result.ToArray();
        }

        public void ReplaceCertificates([NotNull] X509Certificate[] certificates)
        {
            var container = FindCertificatesContainer();
            // Without an existing certificates field nothing is written, and the given
            // certificates are dropped rather than a new field being created.
            if(container == null) return;
            container.ClearItems();
            foreach(var certificate in certificates)
            {
                container.Add((AsnType)certificate.Type.Clone());
            }
        }

        [NotNull]
        public byte[] Serialize()
        {
            return type.SerializeDer();
        }

        [NotNull]
        internal SignerInfo[] GetSignerInfos()
        {
            var container = GetSignerInfosContainer();
            var result = new List<SignerInfo>();
            foreach(AsnConstructedType signerInfo in container.Items)
            {
                result.Add(new SignerInfo(signerInfo));
            }
            return result.ToArray();
        }

        [NotNull]
        internal X509Certificate[] GetCertificates([NotNull] X501Name issuerName, [NotNull] string serialNumber)
        {
            var result = new List<X509Certificate>();
            foreach(var x509Certificate in GetCertificates(serialNumber))
            {
                // Issuer names are compared with X501Name.Equals, which works on sorted
                // attributes, so the attribute order inside a name does not matter.
                if(x509Certificate.GetIssuerName().Equals(issuerName))
                    result.Add(x509Certificate);
            }
            return result.ToArray();
        }

        internal void ReplaceSignerInfos([NotNull] params SignerInfo[] signerInfos)
        {
            var container = GetSignerInfosContainer();
            container.ClearItems();
            foreach(var signerInfo in signerInfos)
            {
                container.Add((AsnType)signerInfo.Type.Clone());
            }
        }

        [NotNull]
        private AsnConstructedType GetSignerInfosContainer()
        {
            var signedDataType = GetSignedDataType();
            var items = signedDataType.GetNonSpecificTypes();
            // SignedData holds version, digestAlgorithms, encapContentInfo, the optional [0]
            // certificates and [1] crls, then signerInfos. Among the untagged items, signerInfos
            // is index 3, so fewer than 4 items means a malformed structure.
            if(items.Length <= 3)
                throw BadFormat();
            return (AsnConstructedType)items[3];
        }

        [CanBeNull]
        private AsnConstructedType FindCertificatesContainer()
        {
            var signedDataType = GetSignedDataType();
            return signedDataType.FindContextSpecificType(0);
        }

        [NotNull]
        private AsnSequence GetSignedDataType()
        {
            // ContentInfo wraps the SignedData in an explicit [0] tag, and its first constructed
            // child is the SignedData sequence itself.
            var signedDataType = type.FindContextSpecificType(0);
            if(signedDataType == null)
                throw BadFormat();
            return (AsnSequence)signedDataType.GetConstructedSubtype(0);
        }

        private static BadFormatException BadFormat()
        {
            return new BadFormatException(defaultMessage);
        }

        private static BadFormatException BadFormat(Exception innerException)
        {
            return new BadFormatException(defaultMessage, innerException);
        }

        private const string defaultMessage = "Неверный формат подписи.";
        private readonly AsnSequence type;
    }
}
