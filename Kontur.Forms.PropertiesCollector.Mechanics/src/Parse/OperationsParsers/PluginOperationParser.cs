/*
 * Parses a plugin element into a PluginOperation from its required name attribute and an optional
 * static flag. Parse is public and returns the concrete PluginOperation, while Create delegates to
 * it and returns the result as IOperation.
 */
using System;
using System.Xml.Linq;

using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Operations;
using Kontur.Forms.PropertiesCollector.Mechanics.Parse.AuxiliaryParsers;
using Kontur.Forms.PropertiesCollector.Mechanics.Parse.Suppliers;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Parse.OperationsParsers
{
    internal class PluginOperationParser : BaseOperationParser, IPluginOperationParser
    {
        public PluginOperationParser(IOperationParserFactory operationFactory, IAntlrProcessor antlrProcessor)
            : base("plugin", operationFactory, antlrProcessor)
        {
        }

        public PluginOperation Parse(XElement element)
        {
            string name = element.Attribute("name")?.Value;
            // Only a missing attribute fails here; an empty name is accepted as it is.
            if (name == null)
                throw new InvalidOperationException("У элемента `plugin` должен быть атрибут `name`");
            return new PluginOperation(name, IsStatic(element));
        }

        public override IOperation Create(XElement element)
        {
            return Parse(element);
        }

        private static bool IsStatic(XElement element)
        {
            XAttribute attribute = element.Attribute("static");
            // A missing static attribute means false. Otherwise bool.TryParse decides, so "True"
            // and "false" are accepted while "yes" or "1" throw.
            if (attribute == null)
                return false;
            if (!bool.TryParse(attribute.Value, out bool result))
                throw new
                    InvalidOperationException(
                        "Атрибут `static` элемента `plugin` должен иметь значение `true` или `false`");
            return result;
        }
    }
}
