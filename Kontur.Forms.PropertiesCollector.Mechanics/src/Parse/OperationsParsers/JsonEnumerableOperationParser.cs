/*
 * Shared parser for JSON collection operations: every child element becomes an item operation, and
 * the collection kind is taken from the element's own name. Subclasses only supply their marker,
 * so the list and hash-set parsers behave identically apart from that name.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using Kontur.Forms.PropertiesCollector.Mechanics.Parse.AuxiliaryParsers;
using Kontur.Forms.PropertiesCollector.Mechanics.Parse.Suppliers;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Operations;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Parse.OperationsParsers
{
    internal abstract class JsonEnumerableOperationParser : BaseOperationParser
    {
        protected JsonEnumerableOperationParser(string marker, IOperationParserFactory operationFactory, IAntlrProcessor antlrProcessor)
            : base(marker, operationFactory, antlrProcessor)
        {
        }

        public override IOperation Create(XElement element)
        {
            // No child count is enforced, so an element without children yields an empty item
            // list.
            var list = element.Elements().Select(e => operationFactory.Create(e)).ToList();
            // The local name must match a JsonEnumerableType member ignoring case, otherwise
            // Enum.Parse throws ArgumentException.
            var type = (JsonEnumerableType)Enum.Parse(typeof(JsonEnumerableType), element.Name.LocalName, true);
            return new JsonEnumerableOperation(list, type);
        }
    }

    internal class JsonListOperationParser : JsonEnumerableOperationParser
    {
        public JsonListOperationParser(IOperationParserFactory operationFactory, IAntlrProcessor antlrProcessor)
            : base("jsonList", operationFactory, antlrProcessor)
        {
        }
    }

    internal class JsonHashSetOperationParser : JsonEnumerableOperationParser
    {
        public JsonHashSetOperationParser(IOperationParserFactory operationFactory, IAntlrProcessor antlrProcessor)
            : base("jsonHashSet", operationFactory, antlrProcessor)
        {
        }
    }
}
