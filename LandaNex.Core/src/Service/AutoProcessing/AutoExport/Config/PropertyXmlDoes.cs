/*
 * Condition property matcher read from XML. A property element names a document property and gives
 * a value attribute, a values element of comparison lists, or both. Matches accepts a candidate
 * that equals the value or satisfies Values, which tests the lessThen, equalTo and greaterThan
 * lists in turn.
 */
using System;
using System.Linq;
using System.Xml.Serialization;
using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.AutoProcessing.AutoExport.Config
{
    public class Property
    {
        [UsedImplicitly]
        public Property()
        {
        }

        public Property(string name, Values values)
            : this(name, null, values)
        {
        }

        public Property(string name,
                        string value,
                        Values values = null)
        {
            Name = name;
            Value = value;
            Values = values;
        }

        [UsedImplicitly]
        [XmlAttribute("name")]
        public string Name { get; set; }

        [UsedImplicitly]
        [XmlAttribute("value")]
        public string Value { get; set; }

        [UsedImplicitly]
        [XmlElement("values")]
        public Values Values { get; set; }

        /// <summary>
        /// Throws ApplicationException when neither Value nor Values is set, so an incomplete
        /// property element fails when first matched rather than when loaded.
        /// </summary>
        public bool Matches(string value)
        {
            if(Value == null && Values == null)
            {
                throw new ApplicationException("В кофигурации автоматического экспорта для свойства " + Name + " не указано возможных значений.");
            }
            if(Value == null)
            {
                return Values.AreSatisfiedBy(value);
            }
            if(Values == null)
            {
                return Value.Equals(value);
            }
            // With both set, either test is enough: Value 'A' with Values equalTo 'B' matches both
            // 'A' and 'B'.
            return Value.Equals(value) || Values.AreSatisfiedBy(value);
        }
    }

    [XmlRoot("eq")]
    public class Values
    {
        [UsedImplicitly]
        public Values()
        {
        }

        public Values(string[] eq = null, string[] less = null, string[] more = null)
        {
            EqualTo = eq;
            GreaterThan = more;
            LessThan = less;
        }

        [UsedImplicitly]
        [XmlElement("lessThen")]
        public string[] LessThan { get; set; }

        [UsedImplicitly]
        [XmlElement("equalTo")]
        public string[] EqualTo { get; set; }

        [UsedImplicitly]
        [XmlElement("greaterThan")]
        public string[] GreaterThan { get; set; }

        /// <summary>
        /// Uses string.CompareTo, a culture-sensitive text ordering, not a numeric one. Value '5'
        /// is not less than a bound of '10', because '5' sorts after '1'.
        /// </summary>
        public bool AreSatisfiedBy(string value)
        {
            // A single bound in any list is enough to match. A null list contributes nothing, and
            // a value that fails every list returns false.
            if(LessThan != null && LessThan.Any(v => value.CompareTo(v) < 0))
            {
                return true;
            }
            if(EqualTo != null && EqualTo.Contains(value))
            {
                return true;
            }
            return GreaterThan != null && GreaterThan.Any(v => value.CompareTo(v) > 0);
        }
    }
}
