using System;
using System.Xml.Linq;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Sugar.Modifiers
{
    internal class MultipleRootModifer : IModifier
    {
        private const string singleRootMarker = "/@";
        protected internal const string MultipleRootMarker = "/@/*";

        public void Modify(XElement root, XElement element)
        {
            XAttribute matchAttribute = element.Attribute("match");
            if (matchAttribute == null)
            {
                element.SetAttributeValue("match", MultipleRootMarker);
                return;
            }
            string newMatchValue = ReplaceRootOnMultipleRoot(matchAttribute.Value);
            matchAttribute.SetValue(newMatchValue);
        }

        public bool IsSuitable(XElement element)
        {
            return element.Attribute("match") != null
                || element.Name.LocalName == "property";
        }

        private static string ReplaceRootOnMultipleRoot(string match)
        {
            // A match that does not start with "/@" throws.
            if (!match.StartsWith(singleRootMarker))
                throw new InvalidOperationException($"Match for unmapping should starts with '{singleRootMarker}' but was match: '{match}'");
            return MultipleRootMarker + match.Substring(singleRootMarker.Length);
        }
    }
}
