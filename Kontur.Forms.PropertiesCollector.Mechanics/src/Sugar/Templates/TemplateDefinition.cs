/*
 * Holds a named template as the serialized text of its 'template' element and expands it by plain
 * text substitution. FromXElement checks the element name and the name attribute. Substitute
 * replaces the placeholders, reparses the text, and yields the template's child nodes detached
 * from the parsed document.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Sugar.Templates
{
    internal class TemplateDefinition
    {
        public readonly string Name;
        private readonly string body;

        private TemplateDefinition(string name, string body)
        {
            Name = name;
            this.body = body;
        }

        public static TemplateDefinition FromXElement(XElement element)
        {
            if (element.Name.LocalName != "template")
                throw new InvalidOperationException(
                    $"Ожидается элемент 'template' вместо '{element.Name.LocalName}'");

            var templateName = element.Attribute("name")?.Value;
            if (templateName == null)
                throw new InvalidOperationException($"У элемента 'template' должен быть атрибут 'name'");

            // The whole element, including its own tag and attributes, is stored as unformatted
            // text so inner whitespace stays as written.
            var templateBodyAsString = element.ToString(SaveOptions.DisableFormatting);
            return new TemplateDefinition(templateName, templateBodyAsString);
        }

        public IEnumerable<XNode> Substitute(IEnumerable<TemplateParameter> parameters)
        {
            var definitionBody = body;
            foreach (var parameter in parameters)
            {
                // For a parameter named x, the text searched for is ${x}. Parameters apply in
                // order, so a value that contains a later parameter's placeholder is replaced as
                // well.
                var parameterNode = $"${{{parameter.Name}}}";
                definitionBody = definitionBody.Replace(parameterNode, parameter.Value);
            }

            // Values are inserted unescaped, so markup in a value becomes part of the parsed XML,
            // and a bare & or < makes parsing throw.
            var templateBodyXmlDocument = XDocument.Parse(definitionBody);

            var documentDefinitionNodes = templateBodyXmlDocument.Root.Nodes().ToList();
            foreach (var definitionNode in documentDefinitionNodes)
            {
                // Nodes are detached before being yielded so the caller can insert them elsewhere.
                // The iterator is lazy, so nothing is parsed until the result is enumerated.
                definitionNode.Remove();
                yield return definitionNode;
            }
        }
    }
}
