/*
 * Turns either a standalone 'property' element or a 'choose' element containing properties into an
 * IPropertiesScope. A standalone property becomes a SinglePropertyScope that wraps the
 * PropertyInfoParser result. A choose becomes a ChoosePropertiesScope with one case per
 * ChooseParser pair, in document order, and an 'else' gives a case with a null operation. Inside a
 * choose, each branch may hold only 'property' elements with one child, no 'accessModifier' and
 * mode Gg. Each condition must hold exactly one element, which the operation factory parses.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Operations;
using Kontur.Forms.PropertiesCollector.Mechanics.Parse.Suppliers;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Parse.AuxiliaryParsers
{
    internal class PropertiesScopesParser : IPropertiesScopesParser
    {
        private readonly IPropertyInfoParser propertyInfoParser;
        private readonly IOperationParserFactory operationFactory;

        public PropertiesScopesParser(IPropertyInfoParser propertyInfoParser, IOperationParserFactory operationFactory)
        {
            this.propertyInfoParser = propertyInfoParser;
            this.operationFactory = operationFactory;
        }

        public IPropertiesScope Parse(XElement element)
        {
            if (IsSingleProperty(element))
            {
                IPropertyInfo info = propertyInfoParser.Parse(element);
                return new SinglePropertyScope(info);
            }
            else if (IsPropertiesChoose(element))
                return ParsePropertiesChooseScope(element);
            else
                throw new InvalidOperationException($"Неизвестный элемент '{element.Name}'");
        }

        public bool IsSuitable(XElement element) => IsSingleProperty(element) || IsPropertiesChoose(element);

        /// <summary>
        /// A property nested anywhere under a choose is not single, so it is parsed only through
        /// its enclosing choose.
        /// </summary>
        private static bool IsSingleProperty(XElement element) => element.Name.LocalName == "property" && !IsPropertyInsideChoose(element);

        /// <summary>
        /// The walk starts at the element itself and climbs through all ancestors, so any choose
        /// higher up counts, not just the nearest parent. For example, choose/then/property gives
        /// true and root/property gives false.
        /// </summary>
        public static bool IsPropertyInsideChoose(XElement propElement)
        {
            for (var current = propElement; current != null; current = current.Parent)
            {
                if (current.Name.LocalName == "choose")
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Descendants searches every depth, so a property inside a condition or a nested element
        /// also qualifies. A choose with no property anywhere is unsuitable, and Parse throws for
        /// it.
        /// </summary>
        private static bool IsPropertiesChoose(XElement element)
        {
            return element.Name.LocalName == "choose" &&
                element.Descendants().Any(x => x.Name.LocalName == "property");
        }

        private IPropertiesScope ParsePropertiesChooseScope(XElement choose)
        {
            var scope = new ChoosePropertiesScope();

            // ChooseParser validates lazily, so its errors are thrown in the middle of this loop
            // and the partly filled scope is never returned.
            foreach (var (condition, branch) in ChooseParser.Parse(choose))
            {
                var properties = new System.Collections.Generic.List<IPropertyInfo>();
                foreach (var branchElement in branch.Elements())
                {
                    // IsSuitable on the property parser requires the name 'property' and exactly
                    // one child element.
                    if (!propertyInfoParser.IsSuitable(branchElement))
                        throw new InvalidOperationException("Внутри 'then' и 'else' ожидаются только элементы 'property', а был '" + branchElement.Name.LocalName + "'");

                    if (branchElement.Attribute("accessModifier") != null)
                        throw new InvalidOperationException("Нельзя использовать 'property' с 'accessModifier' внутри 'choose', который возвращает свойства");

                    var info = propertyInfoParser.Parse(branchElement);
                    // A match ending in '*' makes PropertyInfoParser return Cooldown mode, so such
                    // properties are rejected here.
                    if (info.Mode != PropertyCollectingMode.Gg)
                        throw new InvalidOperationException($"Внутри 'choose' нельзя использовать свойства в режиме: {info.Mode}");

                    properties.Add(info);
                }

                if (condition != null)
                {
                    // The condition is the 'if' or 'elseIf' element, and its one child is the
                    // operation that selects this case.
                    if (condition.Elements().Count() != 1)
                        throw new InvalidOperationException("Ожидается ровно один эдемент в условии 'if' или 'elseIf'");

                    IOperation operation = operationFactory.Create(condition.Elements().Single());
                    scope.AddCase(new ChoosePropertiesCase(operation, properties));
                }
                else
                {
                    // A null operation marks the 'else' case.
                    scope.AddCase(new ChoosePropertiesCase(null, properties));
                }
            }

            return scope;
        }
    }
}
