/*
 * Expands templates. Modify reads each child of a templates element into a TemplateDefinition
 * keyed by name, removes the templates element, and then walks the whole root replacing each
 * template usage with the nodes its definition substitutes. The walk is depth-first with an
 * explicit stack. Expanded nodes are pushed back, so usages produced by an expansion are expanded
 * too. A counter limits expansions to 10000 so that self-referencing templates fail instead of
 * looping.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Kontur.Forms.PropertiesCollector.Mechanics.Sugar.Modifiers;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Sugar.Templates
{
    internal class TemplateModifier: IModifier
    {
        public void Modify(XElement root, XElement templates)
        {
            var nameToTemplate = CreateAllTemplates(templates);
            // Removed before the walk so nothing inside the definitions is expanded in place.
            templates.Remove();
            SubstituteTemplates(root, nameToTemplate);
        }

        public bool IsSuitable(XElement element)
        {
            return element.Name.LocalName == "templates";
        }

        private static Dictionary<string, TemplateDefinition> CreateAllTemplates(XElement templates)
        {
            Dictionary<string, TemplateDefinition> nameToProperty = new Dictionary<string, TemplateDefinition>();
            foreach (var xElement in templates.Elements())
            {
                TemplateDefinition property = TemplateDefinition.FromXElement(xElement);
                // A repeated template name throws instead of letting a later definition win.
                if (nameToProperty.ContainsKey(property.Name))
                    throw new InvalidOperationException($"Дублирование в объявлении 'template' с именем '{property.Name}'");
                nameToProperty.Add(property.Name,  property);
            }
            return nameToProperty;
        }

        private static void SubstituteTemplates(XElement root, Dictionary<string, TemplateDefinition> nameToTemplate)
        {
            Stack<XElement> elements = new Stack<XElement>();
            elements.Push(root);
            int protectionFromInfiniteExpansion = 0;
            while (elements.Count != 0)
            {
                XElement element = elements.Pop();
                if (element.Name.LocalName == "template")
                {
                    // Post-increment allows 10000 expansions, numbered 0 to 9999; the next usage
                    // throws.
                    if (protectionFromInfiniteExpansion++ >= 10000)
                        throw new InvalidOperationException("Используется слишком большое количество элементов 'template', возможна рекурсия");
                    var templateUsage = TemplateUsage.FromXElement(element);
                    if (!nameToTemplate.TryGetValue(templateUsage.Name, out var templateDefinition))
                        throw new InvalidOperationException($"Не объявлен 'template' с именем '{templateUsage.Name}'");
                    // Materialized once, so the same node list is inserted and then pushed for
                    // rescanning.
                    var expansion = templateDefinition.Substitute(templateUsage.Parameters).ToList();
                    element.ReplaceWith(expansion);
                    // Only element nodes are rescanned; text produced by an expansion needs no
                    // further work.
                    foreach (var substituted in expansion.OfType<XElement>())
                        elements.Push(substituted);
                    continue;
                }
                // A usage's own children are never visited because of the continue above;
                // TemplateUsage consumes them as parameters.
                foreach (var child in element.Elements())
                    elements.Push(child);
            }
            
        }
    }
}
