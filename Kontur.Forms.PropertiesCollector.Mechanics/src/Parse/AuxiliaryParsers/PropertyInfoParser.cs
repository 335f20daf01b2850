/*
 * Builds an IPropertyInfo from a 'property' element. It reads the name, an optional description,
 * the match (defaulting to root "/"), the 'AddForScenario' list, a collecting mode and an
 * allowNull flag, and parses an operation from the single child. The match decides the mode. A
 * match ending in '*' forces Cooldown, any other match except "/" is rejected, and an explicit
 * cooldown mode requires a '*' match.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary;
using Kontur.Forms.PropertiesCollector.Mechanics.Parse.Suppliers;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Parse.AuxiliaryParsers
{
    internal class PropertyInfoParser : IPropertyInfoParser
    {
        private readonly IOperationParserFactory operationFactory;

        public PropertyInfoParser(IOperationParserFactory operationFactory)
        {
            this.operationFactory = operationFactory;
        }

        public IPropertyInfo Parse(XElement element)
        {
            var name = element.Attribute("name")?.Value;
            if (name == null)
                throw new InvalidOperationException("Элемент 'property' должен иметь атрибут 'name'");

            var match = element.Attribute("match")?.Value ?? "/";

            var description = element.Attribute("description")?.Value;

            if (element.Elements().Count() != 1)
                throw new InvalidOperationException("Элемент 'property' должен иметь одного ребенка");

            var addForScenario = DefineScenarioList(element, "AddForScenario");

            var modeString = element.Attribute("mode")?.Value;
            // The parse is case-insensitive and its result is ignored. A missing or unknown 'mode'
            // leaves the enum at its default value.
            Enum.TryParse(modeString, true, out PropertyCollectingMode mode);

            bool cooldown = match.EndsWith("*");

            if (mode == PropertyCollectingMode.Cooldown && !cooldown)
                throw new InvalidOperationException(
                    $"Режим 'cooldown' допустим только для множественого match (оканчивающийся на '*') name = {name}");
            if (cooldown)
                mode = PropertyCollectingMode.Cooldown;
            else if (match != "/")
                throw new InvalidOperationException($"Элемент 'property' должен иметь либо множественный match (оканчивающийся на '*'), либо корневой (равный '/'). (name = {name})");

            var operation = operationFactory.Create(element.Elements().Single());

            if (mode == PropertyCollectingMode.Cooldown && match == null)
                throw new InvalidOperationException("Не может у property с модом cooldown не быть match ('name'= " + name + ")");

            // A missing attribute or any value other than true or false leaves allowNull false.
            bool.TryParse(element.Attribute("allowNull")?.Value.ToLower(), out bool allowNull);

            return new PropertyInfo(name, operation, addForScenario, description, mode, @match, allowNull);
        }

        public bool IsSuitable(XElement element) =>
            element.Name.LocalName == "property" && element.Elements().Count() == 1;

        /// <summary>
        /// Splits the attribute on '|' and drops blank entries. "a| |b" gives [a, b], and a missing
        /// attribute gives an empty list. An attribute that is present but yields no names, such as
        /// "|", throws.
        /// </summary>
        private static System.Collections.Generic.List<string> DefineScenarioList(XElement element, string attributeName)
        {
            var attribute = element.Attribute(attributeName)?.Value;
            var scenarioNames = attribute?.Split("|".ToCharArray()).Where(s => !string.IsNullOrWhiteSpace(s)).ToList()
                                ?? new System.Collections.Generic.List<string>();

            if (attribute != null && !scenarioNames.Any())
                throw new InvalidOperationException("Attribute '" + attributeName + "' is value empty or invalid '" + attribute + "'");

            return scenarioNames;
        }
    }
}
