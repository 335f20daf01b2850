/*
 * A string key/value pair in which the key ignores letter case for equality, hashing and ordering
 * while the value does not. Equals and GetHashCode agree, so the pair can be held in the HashSet
 * built by DeserializeAdditionalProperties.
 */
using System;
using System.Xml.Serialization;

namespace TelnoVik.Formats
{
    [Serializable]
    public class PropEntry : IEquatable<PropEntry>, IComparable, IComparable<PropEntry>
    {
        /// <summary>
        /// Конструктор для XmlSerializer
        /// </summary>
        [Obsolete("Для стандартного сериализатора XmlSerializer")]
        public PropEntry() { }

        /// <summary>
        /// A null key is rejected, while a null value is allowed and stands for an empty element.
        /// </summary>
        public PropEntry(string key, string value)
        {
            if(key == null)
                throw new ArgumentNullException("key");
            Key = key;
            Value = value;
        }

        [XmlElement]
        public string Key { get; set; }

        [XmlElement]
        public string Value { get; set; }

        /// <summary>
        /// An argument that is not a PropEntry becomes null and therefore sorts before this entry.
        /// </summary>
        public int CompareTo(object other)
        {
            return CompareTo(other as PropEntry);
        }

        /// <summary>
        /// Orders by key ignoring case, then by value with case. For example, ("a","x") against
        /// ("A","y") ties on the key and is negative on the value.
        /// </summary>
        public int CompareTo(PropEntry other)
        {
            if (null == other) return 1;
            var c = caseInsesetiveComparer.Compare(Key, other.Key);
            if (0 == c) c = comparer.Compare(Value, other.Value);
            return c;
        }

        public bool Equals(PropEntry other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;
            // Keys are uppercased before comparison, so "inn" equals "INN", but values must match
            // exactly.
            return Equals(other.Key.ToUpper(), Key.ToUpper()) && Equals(other.Value, Value);
        }

        public override string ToString()
        {
            return string.Format("[{0}, {1}]", Key, Value);
        }

        /// <summary>
        /// The exact type check means an instance of a derived type never equals a PropEntry.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != typeof(PropEntry)) return false;
            return Equals((PropEntry)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // The key is uppercased here as in Equals, so keys differing only in case hash
                // alike.
                return ((Key != null ? Key.ToUpper().GetHashCode() : 0)*397) ^ (Value != null ? Value.GetHashCode() : 0);
            }
        }

        /// <summary>
        /// Both comparers are fixed to the culture current when the type is first initialized.
        /// </summary>
        static readonly StringComparer comparer = StringComparer.CurrentCulture;
        static readonly StringComparer caseInsesetiveComparer = StringComparer.CurrentCultureIgnoreCase;
    }
}
