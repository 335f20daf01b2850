/*
 * Reads a template usage element into its name and the parameters parsed from its children. It
 * throws when the element is not template or lacks a name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Sugar.Templates
{
    internal class TemplateUsage
    {
        public readonly string Name;
        public readonly List<TemplateParameter> Parameters;

        private TemplateUsage(string name, List<TemplateParameter> parameters)
        {
            Name = name;
            Parameters = parameters;
        }

        public static TemplateUsage FromXElement(XElement element)
        {
            if (element.Name.LocalName != "template")
                throw new InvalidOperationException($"Ожидается элемент 'template' вместо '{element.Name.LocalName}'");

            string name = element.Attribute("name")?.Value;
            if (name == null)
                throw new InvalidOperationException($"У элемента 'template' должен быть атрибут 'name'");

            // Each child element must be a parameter, or TemplateParameter.FromXElement throws.
            // Text nodes are ignored, and document order is kept.
            var parameters = element.Elements().Select(TemplateParameter.FromXElement).ToList();

            return new TemplateUsage(name, parameters);
        }
    }
}
