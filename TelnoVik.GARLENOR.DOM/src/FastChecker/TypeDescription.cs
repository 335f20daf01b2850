/*
 * Reads the limits of one input-format element from its attributes on demand: the emptiness flag,
 * lengths, fraction digits, and an optional dictionary reference with its key field. Every getter
 * rereads the attribute collection. A missing or unparsable attribute yields false, 0 or an empty
 * string instead of throwing. ValueChecker builds these and passes them to
 * CheckUpTypesCollection.Instance.GetItem.
 */
using System;
using System.Xml;

namespace TelnoVik.GARLENOR.DOM.FastChecker
{
    public class TypeDescription
    {
        private readonly XmlAttributeCollection attributes;

        public TypeDescription(XmlNode xmlNode)
        {
            attributes = xmlNode.Attributes;
            // The qualified name of the element, prefix included.
            Name = xmlNode.Name;
        }

        public bool CanBeEmpty
        {
            get { return GetBoolValueOfAttribute("canBeEmpty"); }
        }

        public int MaxLength
        {
            get { return GetIntValueOfAttribute("maxLength"); }
        }

        public int Length
        {
            get { return GetIntValueOfAttribute("length"); }
        }

        public int FractionalPartLength
        {
            get { return GetIntValueOfAttribute("fractionalLength"); }
        }

        public int IntegralPartLength
        {
            get { return GetIntegralPartLength(); }
        }

        public string DictionaryName
        {
            get { return GetDictionaryName(); }
        }

        public string KeyFieldName
        {
            get { return GetKeyFieldName(); }
        }

        public string Name { get; private set; }

        private bool GetBoolValueOfAttribute(string name)
        {
            // Boolean.Parse accepts only "true" or "false", in any case and with surrounding
            // spaces; any other text is caught and read as false.
            if (attributes[name] != null)
            {
                try
                {
                    return Boolean.Parse(attributes[name].Value);
                }
                catch (FormatException)
                {
                    return false;
                }
            }
            return false;
        }

        /// <summary>
        /// Same pattern for integers: a missing or non-numeric attribute gives 0.
        /// </summary>
        private int GetIntValueOfAttribute(string name)
        {
            if (attributes[name] != null)
            {
                try
                {
                    return int.Parse(attributes[name].Value);
                }
                catch (FormatException)
                {
                    return 0;
                }
            }
            return 0;
        }

        private int GetIntegralPartLength()
        {
            // With no fractional part, the whole maxLength is integral. Otherwise the fraction and
            // one further position are subtracted, so maxLength 10 and fractionalLength 2 give 7.
            if (GetIntValueOfAttribute("fractionalLength") == 0)
                return GetIntValueOfAttribute("maxLength");
            return GetIntValueOfAttribute("maxLength") -
                   GetIntValueOfAttribute("fractionalLength") - 1;
        }

        /// <summary>
        /// The key field defaults to "code" when a ref attribute exists, and is empty when there is
        /// none.
        /// </summary>
        private string GetKeyFieldName()
        {
            if (attributes["ref"] != null)
            {
                if (attributes["keyFieldName"] != null)
                    return attributes["keyFieldName"].Value;
                return "code";
            }
            return string.Empty;
        }

        private string GetDictionaryName()
        {
            if (attributes["ref"] != null)
                return attributes["ref"].Value;
            return string.Empty;
        }
    }
}
