/*
 * A string-to-string map of the properties a binding produces. It also holds the names of a
 * properties set and a conversions set under the keys "properties-set" and "conversions-set". The
 * XML constructor collects the attributes of every fp:properties element, then fills either set
 * key from the element's own attribute when that key is still absent.
 */
namespace Kontur.FormsClassification.FormatsProperties
{
    using System.Collections.Generic;
    using System.Xml;

    public class FormatBindingResult
    {
        private const string propertiesSet = "properties-set";
        private const string conversionSet = "conversions-set";

        public FormatBindingResult(XmlElement element)
        {
            Init(element);
        }

        public FormatBindingResult(string propertiesSetName, string conversionsSetName)
        {
            Init(propertiesSetName, conversionsSetName);
        }

        /// <summary>
        /// Keeps the given dictionary instance as Properties.
        /// </summary>
        public FormatBindingResult(Dictionary<string, string> properties)
        {
            Properties = properties;
        }

        public string PropertiesSetName { get => GetNameOfSetOrNull(propertiesSet); }

        public string ConversionsSetName { get => GetNameOfSetOrNull(conversionSet); }
        
        public Dictionary<string,string> Properties { get; private set; }

        protected void Init(XmlElement element)
        {
            Properties = new Dictionary<string, string>();
            // GetElementsByTagName searches all descendants by qualified name, and Add throws if
            // the same attribute name appears twice.
            foreach (XmlElement node in element.GetElementsByTagName("fp:properties"))
            {
                foreach (XmlAttribute attribute in node.Attributes)
                    Properties.Add(attribute.Name, attribute.Value);
            }

            var propertiesSetValue = element.GetAttribute(propertiesSet);
            var conversionsSetValue = element.GetAttribute(conversionSet);
            // A value from fp:properties takes precedence; a missing element attribute adds an
            // empty string, so after XML init both keys are always present.
            if (!Properties.ContainsKey(propertiesSet))
                Properties.Add(propertiesSet, propertiesSetValue);
            if (!Properties.ContainsKey(conversionSet))
                Properties.Add(conversionSet, conversionsSetValue);
        }

        protected void Init(string propertiesSetName, string conversionsSetName)
        {
            Properties = new Dictionary<string, string>
            {
                {propertiesSet, propertiesSetName},
                {conversionSet, conversionsSetName}
            };
        }


        /// <summary>
        /// Returns null only when the key is absent, which after XML init happens for neither set
        /// key.
        /// </summary>
        public string GetNameOfSetOrNull(string bindingName)
        {
            return Properties.ContainsKey(bindingName) ? Properties[bindingName] : null;
        }

    }
}
