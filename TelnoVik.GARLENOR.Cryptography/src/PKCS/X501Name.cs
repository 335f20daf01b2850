/*
 * Builds a comparable form of an X.501 Name from its ASN.1 tree. Each SET must hold exactly one
 * attribute, and that attribute's OID and DER-encoded value become a RelativeDistinguishedName.
 * The list is sorted by OID and then by value bytes, so two names with the same attributes in a
 * different order compare equal. Equality is checked element by element over the sorted arrays;
 * SignedData relies on it to match certificate issuers.
 */
using System;
using System.Collections.Generic;
using Copypasted.JetBrains.Annotations;
using TelnoVik.GARLENOR.Cryptography.AsnParser;
using TelnoVik.GARLENOR.Cryptography.Utilities;

namespace TelnoVik.GARLENOR.Cryptography.PKCS
{
    /// <summary>
    /// Тип Name определен в стандарте X.501.
    /// <code>
    /// Name ::= CHOICE { -- only one possibility for now --
    /// rdnSequence  RDNSequence }
    /// RDNSequence ::= SEQUENCE OF RelativeDistinguishedName
    /// RelativeDistinguishedName ::= SET OF AttributeTypeAndValue
    /// AttributeTypeAndValue ::= SEQUENCE {
    /// type     AttributeType,
    /// value    AttributeValue }
    /// AttributeType ::= OBJECT IDENTIFIER
    /// AttributeValue ::= ANY DEFINED BY AttributeType
    /// </code> 
    /// </summary>
    internal class X501Name
    {
        public X501Name([NotNull] AsnConstructedType type)
        {
            var list = new List<RelativeDistinguishedName>();
            // The foreach casts each item to AsnSet, so an item that is not a set throws
            // InvalidCastException rather than BadFormatException.
            foreach(AsnSet item in type.Items)
            {
                var asnTypes = item.Items;
                // A multi-valued RDN, meaning a SET with two attributes, is rejected, and so is a
                // set whose only item is not a sequence.
                if(asnTypes.Length != 1 || !(asnTypes[0] is AsnSequence))
                    throw new BadFormatException("Тип Name (X.501) имеет неверный формат.");
                var relativeDisinguishedNameType = (AsnSequence)asnTypes[0];
                if(relativeDisinguishedNameType.Items.Length != 2)
                    throw new BadFormatException("Тип Name (X.501) имеет неверный формат.");
                list.Add(new RelativeDistinguishedName(relativeDisinguishedNameType));
            }
            list.Sort();
            distinguishedNames = list.ToArray();
        }

        [NotNull]
        public override string ToString()
        {
            var list = new List<string>();
            for(var i = 0; i < distinguishedNames.Length; i++)
            {
                list.Add(distinguishedNames[i].ToString());
            }
            return string.Join("; ", list.ToArray());
        }

        public override bool Equals([NotNull] object obj)
        {
            // Only another X501Name is accepted: any other type throws ArgumentException instead
            // of returning false, and a null argument throws NullReferenceException.
            if(obj.GetType() != typeof(X501Name))
                throw new ArgumentException();
            // The element-wise comparison reaches RelativeDistinguishedName.Equals through
            // object.Equals.
            return CollectionUtils.Equals(distinguishedNames, ((X501Name)obj).DistinguishedNames);
        }

        public RelativeDistinguishedName[] DistinguishedNames
        {
            get { return distinguishedNames; }
        }

        private readonly RelativeDistinguishedName[] distinguishedNames;

        internal class RelativeDistinguishedName : IComparable
        {
            public RelativeDistinguishedName([NotNull] AsnConstructedType type)
            {
                var asnTypes = type.Items;
                if(asnTypes.Length != 2 || !(asnTypes[0] is AsnOid))
                    throw new BadFormatException("Тип Name (X.501) имеет неверный формат.");
                oid = ((AsnOid)asnTypes[0]).GetValue();
                // The value is kept as its full DER encoding with the tag included, so the same
                // text stored as UTF8String and as PrintableString counts as different.
                value = asnTypes[1].SerializeDer();
            }

            public int CompareTo(object obj)
            {
                if(obj.GetType() != typeof(RelativeDistinguishedName))
                    throw new ArgumentException();
                var rdn = (RelativeDistinguishedName)obj;
                // Orders by OID string first and breaks ties with Bytes.Compare on the encoded
                // values.
                var oidCompareResult = Oid.CompareTo(rdn.Oid);
                if(oidCompareResult != 0) return oidCompareResult;
                return Bytes.Compare(Value, rdn.Value);
            }

            [NotNull]
            public override string ToString()
            {
                return string.Format("{0}={1}", Oid, Value);
            }

            public override bool Equals([NotNull] object obj)
            {
                // Equality follows CompareTo, so it throws ArgumentException for arguments that
                // are not RDNs.
                return CompareTo(obj) == 0;
            }

            public string Oid
            {
                get { return oid; }
            }

            public byte[] Value
            {
                get { return value; }
            }

            private readonly string oid;
            private readonly byte[] value;
        }
    }
}
