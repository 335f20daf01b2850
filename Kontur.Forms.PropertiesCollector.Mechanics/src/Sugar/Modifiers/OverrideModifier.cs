/*
 * Gathers named variable, property and call definitions from anywhere inside a math element into
 * one block per kind: variables, properties or calls. Each ApplyOverrides pass detaches the
 * matching descendants except those for which PropertiesScopesParser.IsPropertyInsideChoose
 * returns true, groups them by name, and re-adds them to the block among math's direct children.
 * Where a name repeats, a later element replaces earlier ones only when it has
 * accessModifier="override". Otherwise properties accumulate and other kinds throw. The three call
 * kinds share the calls block and run in the fixed order shown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Kontur.Forms.PropertiesCollector.Mechanics.Parse.AuxiliaryParsers;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Sugar.Modifiers
{
    internal class OverrideModifier : IModifier
    {
        public void Modify(XElement root, XElement math)
        {
            ApplyOverrides(math, "variable", "variables");
            ApplyOverrides(math, "property", "properties", allowSameNames: true);
            ApplyOverrides(math, "classificationCall", "calls");
            ApplyOverrides(math, "regexCall", "calls");
            ApplyOverrides(math, "functionCall", "calls");
        }

        public bool IsSuitable(XElement element)
        {
            return element.Name.LocalName == "math";
        }

        private static void ApplyOverrides(XElement math, string elementLocalName, string blockLocalName, bool allowSameNames = false)
        {
            var nameToElement = new Dictionary<string, List<XElement>>();
            // ToList fixes the set before removal, since detaching while enumerating Descendants
            // would disturb it. Elements already in the target block are detached and re-added
            // like any other.
            List<XElement> elements = math.Descendants().Where(d => d.Name.LocalName == elementLocalName && !PropertiesScopesParser.IsPropertyInsideChoose(d)).ToList();
            foreach (XElement element in elements)
            {
                element.Remove();
                string name = element.Attribute("name")?.Value;
                if (name == null)
                    throw new InvalidOperationException($"Ожидается, что элемент '{elementLocalName}' имеет атрибут 'name'");
                // For example, two variables named "x": if the second has
                // accessModifier="override", only it is kept; if not, the code throws. Two
                // properties named "p" without override are both kept. The first occurrence is
                // always accepted.
                if (!nameToElement.ContainsKey(name))
                    nameToElement[name] = new List<XElement> { element };
                else if (element.Attribute("accessModifier")?.Value == "override")
                    nameToElement[name] = new List<XElement> {element};
                else if (allowSameNames)
                    nameToElement[name].Add(element);
                else
                    throw new InvalidOperationException($"Для того, чтобы переопределить элемент '{element.Name.LocalName}' с именем '{name}', нужно задать ему атрибут accessModifier равный override");
            }
            // When nothing matched, no empty block is created.
            if (nameToElement.Count == 0)
                return;

            var block = math.Elements().FirstOrDefault(e => e.Name.LocalName == blockLocalName);
            if (block == null)
            {
                block = new XElement(blockLocalName);
                math.Add(block);
            }
            // The lists are flattened, so each kept element becomes a direct child of the block.
            block.Add(nameToElement.Values);
        }
    }
}
