/*
 * Rewrites every match attribute into a root-anchored path with attribute markers. On property
 * elements it also strips the name attribute up to its last closing brace.
 */
using System;
using System.Xml.Linq;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Sugar.Modifiers
{
    internal class InnerPathSupportModifier : IModifier
    {
        public void Modify(XElement root, XElement element)
        {
            XAttribute matchAttribute = element.Attribute("match");
            string newMatchValue = AddRootAndAttributeMarkers(matchAttribute.Value);
            matchAttribute.SetValue(newMatchValue);
            if (element.Name.LocalName == "property")
                RemoveInstanceNumber(element);
        }

        public bool IsSuitable(XElement element)
        {
            return element.Attribute("match") != null;
        }

        private static void RemoveInstanceNumber(XElement propertyElement)
        {
            var nameAttribute = propertyElement.Attribute("name");
            string propertyNameValue = nameAttribute?.Value;
            // For example, name "{a}{b}/Title" finds the last brace, keeps "/Title" and trims
            // slashes to "Title". A missing name or one with no brace is left unchanged.
            int lastBraceIndex = propertyNameValue?.LastIndexOf("}", StringComparison.Ordinal) ?? -1;
            if (lastBraceIndex == -1)
                return;
            string withoutNumber = propertyNameValue.Substring(lastBraceIndex + 1)
                                                    .Trim('/');
            nameAttribute?.SetValue(withoutNumber);
        }

        private static string AddRootAndAttributeMarkers(string innerPath)
        {
            const string rootMarker = "/@", attrMarker = "@";
            // lastSlash holds the index of the last '*'. With no '*', the first character is
            // dropped and "/@@" is prefixed, so "/a/b" becomes "/@@a/b"; an empty string makes
            // Substring throw.
            int lastSlash = innerPath.LastIndexOf("*", StringComparison.Ordinal);
            if (lastSlash < 0)
                return rootMarker + attrMarker + innerPath.Substring(1);
            if (lastSlash < innerPath.Length - 2)
            {
                string innerPathWithAttrMarker = innerPath.Insert(lastSlash + 2, attrMarker);
                return rootMarker + innerPathWithAttrMarker;
            }
            return rootMarker + innerPath;
        }
    }
}
