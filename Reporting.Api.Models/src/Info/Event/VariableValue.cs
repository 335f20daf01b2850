/*
 * Carries an event parameter as a string plus a VariableType tag. Implicit conversions from bool,
 * double, long, int, string, byte[], Guid and DateTime pick the tag and format the value without
 * depending on the machine culture, so callers can put plain values into an event's variable
 * dictionary. Equality and hashing use both the text and the tag, with one extra rule: a
 * String-typed value also equals any other object whose ToString text matches.
 */
using System;
using System.Globalization;

namespace Reporting.Api.Models.Info.Event
{
    /// <summary>
    /// String is 0, so a value made by the parameterless constructor is tagged String.
    /// </summary>
    public enum VariableType
    {
        String,
        Integer,
        Decimal,
        Uuid,
        Base64,
        DateTime,
        Bool
    }

    /// <summary>
    /// Значение параметра события
    /// </summary>
    public class VariableValue
    {
        private VariableValue(string value, VariableType type)
        {
            Value = value;
            Type = type;
        }

        /// <summary>
        /// Leaves Value null and Type at String, the enum's first member.
        /// </summary>
        protected VariableValue()
        {
        }

        public string Value { get; set; }
        public VariableType Type { get; set; }

        /// <summary>
        /// Produces "True" or "False".
        /// </summary>
        public static implicit operator VariableValue(bool d)
            => new VariableValue(d.ToString(CultureInfo.InvariantCulture), VariableType.Bool);

        /// <summary>
        /// Invariant culture keeps the dot separator, so 1.5 becomes "1.5" on any machine.
        /// </summary>
        public static implicit operator VariableValue(double d)
            => new VariableValue(d.ToString(CultureInfo.InvariantCulture), VariableType.Decimal);

        /// <summary>
        /// long and int share the Integer tag, so 5 and 5L produce equal values.
        /// </summary>
        public static implicit operator VariableValue(long d)
            => new VariableValue(d.ToString(CultureInfo.InvariantCulture), VariableType.Integer);

        public static implicit operator VariableValue(int d)
            => new VariableValue(d.ToString(CultureInfo.InvariantCulture), VariableType.Integer);

        /// <summary>
        /// A null string yields a String-tagged value whose Value is null.
        /// </summary>
        public static implicit operator VariableValue(string d) => new VariableValue(d, VariableType.String);

        /// <summary>
        /// Bytes become Base64 text, e.g. {1, 2, 3} becomes "AQID".
        /// </summary>
        public static implicit operator VariableValue(byte[] d)
            => new VariableValue(Convert.ToBase64String(d), VariableType.Base64);

        public static implicit operator VariableValue(Guid d) => new VariableValue(d.ToString(), VariableType.Uuid);

        /// <summary>
        /// The "O" round-trip pattern keeps fractional seconds and the Kind marker (Z for UTC, an
        /// offset for Local).
        /// </summary>
        public static implicit operator VariableValue(DateTime d) => new VariableValue(d.ToString("O"), VariableType.DateTime);

        public override string ToString()
        {
            return Value;
        }

        #region Equals, GetHashCode

        /// <summary>
        /// A String-tagged "5" equals the string "5" and the int 5, since both print as "5"; an
        /// Integer-tagged "5" does not. A null obj matches only a String-tagged null Value.
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as VariableValue;
            if (other != null) return Equals(other);
            return Type == VariableType.String && Value == obj?.ToString();
        }

        private bool Equals(VariableValue other)
        {
            return string.Equals(Value, other?.Value) && Type == other?.Type;
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // + binds tighter than ^, so the tag is incremented before the XOR: Value "7"
                // tagged Integer (1) gives hash("7")*397 ^ 2; a null Value counts as 0.
                return (Value != null ? Value.GetHashCode() : 0) * 397 ^ (int) Type + 1;
            }
        }

        #endregion
    }
}
