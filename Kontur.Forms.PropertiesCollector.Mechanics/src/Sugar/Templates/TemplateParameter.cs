using System;
using System.Linq;
using System.Xml.Linq;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Sugar.Templates
{
    /// <summary>
    /// One named argument of a template usage. Its value is the raw inner markup of the "parameter"
    /// element.
    /// </summary>
    internal class TemplateParameter
    {
        public readonly string Name;
        public readonly string Value;

        private TemplateParameter(string name, string value)
        {
            Name = name;
            Value = value;
        }

        public static TemplateParameter FromXElement(XElement element)
        {
            if (element.Name.LocalName != "parameter")
                throw new InvalidOperationException($"Ожидается элемент 'parameter' вместо '{element.Name.LocalName}'");

            string name = element.Attribute("name")?.Value;
            if (name == null)
                throw new InvalidOperationException($"У элемента 'parameter' должен быть атрибут 'name'");

            // Child elements keep their markup, and only text nodes are escaped. For example, a
            // text of say "hi" becomes say &quot;hi&quot;, so it can sit inside an attribute value
            // after substitution.
            var values = from node in element.Nodes()
                select node is XText ? Escape(node.ToString()) : node.ToString();
            string value = string.Concat(values);

            return new TemplateParameter(name, value);
        }

        private static string Escape(string str)
        {
            return str.Replace("\"", "&quot;");
        }
    }
}
