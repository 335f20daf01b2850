/*
 * Checks one requisite value against its definition element, using a form of check chosen when the
 * object is constructed. The options are a typed check from the element's first ft child, an exact
 * fixed value from f:value, or an f:structure that splits the value by a separator and type-checks
 * each part. CheckValue applies the first of these that exists and returns a list of CheckResult,
 * of which FastChecker keeps only the unsuccessful ones. NodePath names the element in error
 * messages.
 */
using System.Collections.Generic;
using System.Xml;
using TelnoVik.GARLENOR.DOM.Types.System;

namespace TelnoVik.GARLENOR.DOM.FastChecker
{
    internal class ValueChecker
    {
        private readonly BaseType baseType;
        private readonly string formatValue;
        private readonly bool hasValue;
        private readonly bool hasStructure;
        private readonly XmlElement structureElement;
        public ValueChecker(XmlElement checkUpElement)
        {
            NodePath = GetNodePath(checkUpElement);

            // Only the first f:value, f:structure and ft child are used, even if several exist.
            if (checkUpElement.SelectNodes("f:value", FormatNamespaces.NamespaceManager).Count != 0)
            {
                hasValue = true;
                formatValue = checkUpElement.SelectSingleNode("f:value", FormatNamespaces.NamespaceManager).InnerText;
            }
            if (checkUpElement.SelectNodes("f:structure", FormatNamespaces.NamespaceManager).Count != 0)
            {
                hasStructure = true;
                structureElement = (XmlElement)checkUpElement.SelectSingleNode("f:structure", FormatNamespaces.NamespaceManager);
            }
			// A typed check found here takes priority in CheckValue over f:value and f:structure.
			if (checkUpElement.SelectNodes("ft:*", FormatNamespaces.NamespaceManager).Count != 0)
			{
				XmlNode inputFormatElement = checkUpElement.SelectSingleNode("ft:*", FormatNamespaces.NamespaceManager);
				var item = new TypeDescription(inputFormatElement);
				baseType = CheckUpTypesCollection.Instance.GetItem(item);
			}
        }

        public string NodePath { get; private set; }

        public List<CheckResult> CheckValue(string value)
        {
            if (baseType != null)
                return baseType.Check(value);
            if (hasValue)
                return CheckFormatValue(value);
            if (hasStructure)
                return CheckStructure(value);
            // A definition with none of the three yields no results, so any value passes.
            return new List<CheckResult>();
        }

        /// <summary>
        /// Only ancestors named блок or фрагмент contribute. For example, element "C" inside
        /// фрагмент "B" inside блок "A", with another wrapper between them, gets the path "/A/B/C".
        /// </summary>
        private static string GetNodePath(XmlElement checkUpElement)
        {
            string path = "/" + checkUpElement.GetAttribute("name");
            for (var parentNode = (XmlElement)checkUpElement.SelectSingleNode("parent::*"); parentNode != null; parentNode = (XmlElement)parentNode.SelectSingleNode("parent::*"))
                if(parentNode.Name == "блок" || parentNode.Name == "фрагмент")
                    path = "/" + parentNode.GetAttribute("name") + path;
            return path;
        }

        private List<CheckResult> CheckFormatValue(string value)
        {
            var result = new List<CheckResult>();
            // Uses ordinal, case-sensitive equality with no trimming.
            if (formatValue != value)
                result.Add(new CheckResult("Значение не соответствует формату", value, ErrorLevel.Error));
            return result;
        }

        private List<CheckResult> CheckStructure(string value)
        {
            var result = new List<CheckResult>();
            // Each character of the separator attribute splits the value. A missing attribute
            // gives an empty array, and Split then splits on white space.
            char[] separator = structureElement.GetAttribute("separator").ToCharArray();
            string[] parts = value.Split(separator);
            XmlNodeList fieldNodes = structureElement.SelectNodes("f:field", FormatNamespaces.NamespaceManager);
            // A count mismatch gives one error for the whole value and no per-field checks; for
            // example, "a/b/c" against two fields fails once.
            if (parts.Length == fieldNodes.Count)
            {
                for (int i = 0; i < fieldNodes.Count; i++)
                {
                    XmlNode inputFormatElement = fieldNodes[i].SelectSingleNode("ft:*", FormatNamespaces.NamespaceManager);
                    var item = new TypeDescription(inputFormatElement);
                    result.AddRange(CheckUpTypesCollection.Instance.GetItem(item).Check(parts[i]));
                }
            }
            else
                result.Add(new CheckResult("Значение не соответствует формату", value, ErrorLevel.Error));
            return result;
        }
    }
}
