/*
 * Holds a certificate name as an ordered list of OID/value pairs, allows duplicate OIDs, and
 * answers a lookup by OID with the first matching pair. Instances are built from a BouncyCastle
 * X509Name or from ready pairs. Diff compares two names attribute by attribute.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Org.BouncyCastle.Asn1.X509;
namespace TelnoVik.GARLENOR.LandaNex.Tools.Certificate.Asn1
{
    public class DistinguishedName
    {
        /// <summary>
        /// Returns a new empty instance on each access, so callers never share one list.
        /// </summary>
        public static DistinguishedName Blank
        {
            get { return new DistinguishedName(); }
        }

        private DistinguishedName()
        {
            dnAttrs_ = new List<KeyValuePair<Oid, string>>();
        }

        /// <summary>
        /// Pairs the name's OID list and value list by index. Each OID goes through
        /// Oid.GetInstance, and each value is cast to string, so a non-string value throws
        /// InvalidCastException.
        /// </summary>
        internal DistinguishedName(X509Name bcName)
            : this()
        {
            var oids = bcName.GetOidList();
            var values = bcName.GetValueList();
            for(var i = 0; i < oids.Count; i++)
                dnAttrs_.Add(new KeyValuePair<Oid, string>(Oid.GetInstance(oids[i]), (string)values[i]));
        }

        internal DistinguishedName(IEnumerable<KeyValuePair<Oid, string>> dnAttrs)
            : this()
        {
            dnAttrs_.AddRange(dnAttrs);
        }

        /// <summary>
        /// Exposes the internal list itself, in insertion order.
        /// </summary>
        public IEnumerable<KeyValuePair<Oid, string>> Attributes { get { return dnAttrs_; } }

        public bool HasAttribute(Oid oid)
        {
            return dnAttrs_.Exists(new DnAttrOidMatch(oid).Matches);
        }

        [CanBeNull]
        public string this[Oid oid]
        {
            get
            {
                var idx = dnAttrs_.FindIndex(new DnAttrOidMatch(oid).Matches);
                return idx != -1 ? dnAttrs_[idx].Value : null;
            }
        }

        public static Diff Compare(DistinguishedName lhs, DistinguishedName rhs)
        {
            return new Diff(lhs, rhs);
        }

        /// <summary>
        /// Adapts an OID to the Predicate shape that List.Exists and FindIndex take, matching by
        /// Oid.Equals.
        /// </summary>
        private class DnAttrOidMatch
        {
            public DnAttrOidMatch(Oid oid)
            {
                oid_ = oid;
            }

            public bool Matches(KeyValuePair<Oid, string> dnAttr)
            {
                return dnAttr.Key.Equals(oid_);
            }

            private readonly Oid oid_;
        }

        public class Diff
        {
            /// <summary>
            /// Each lhs attribute is compared with the first rhs value under the same OID; a match
            /// goes to the equal list and anything else to the non-matched list. The rhs pass then
            /// adds OIDs whose values are missing or different in lhs, but it never adds to the
            /// equal list. Values compare with string.Equals, which is ordinal and case-sensitive.
            /// Example: lhs {CN=A, O=X} and rhs {CN=A, O=Y, C=Z} give equal [CN] and non-matched
            /// [O, C].
            /// </summary>
            public Diff(DistinguishedName lhs, DistinguishedName rhs)
            {
                foreach(var lhsDnAttr in lhs.Attributes)
                {
                    if(!lhsDnAttr.Value.Equals(rhs[lhsDnAttr.Key]))
                        AddNonMatchedAttrId(lhsDnAttr.Key);
                    else
                        equalAttrIds_.Add(lhsDnAttr.Key);
                }
                foreach(var rhsDnAttr in rhs.Attributes)
                {
                    if(!rhsDnAttr.Value.Equals(lhs[rhsDnAttr.Key]))
                        AddNonMatchedAttrId(rhsDnAttr.Key);
                }
            }

            /// <summary>
            /// Keeps each OID once, even when both passes or duplicate attributes report it.
            /// </summary>
            private void AddNonMatchedAttrId(Oid id)
            {
                if(!nonMatchedAttrIds_.Contains(id))
                    nonMatchedAttrIds_.Add(id);
            }

            /// <summary>
            /// True when every attribute on both sides found an equal value on the other side.
            /// </summary>
            public bool IsEmpty { get { return nonMatchedAttrIds_.Count == 0; } }

            public ReadOnlyCollection<Oid> EqualDnAttributes { get { return equalAttrIds_.AsReadOnly(); } }
            public ReadOnlyCollection<Oid> NonMatchedDnAttributes { get { return nonMatchedAttrIds_.AsReadOnly(); } }

            private readonly List<Oid> equalAttrIds_ = new List<Oid>();
            private readonly List<Oid> nonMatchedAttrIds_ = new List<Oid>();
        }

        private readonly List<KeyValuePair<Oid, string>> dnAttrs_;
    }
}
