/*
 * Shared base for operation parsers. Each subclass recognises its XML element by local name and
 * gets the operation factory and ANTLR processor for building nested parts. It may also read a
 * value type from the element's 'type' attribute.
 */
using System.Xml.Linq;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Operations;
using Kontur.Forms.PropertiesCollector.Mechanics.Parse.AuxiliaryParsers;
using Kontur.Forms.PropertiesCollector.Mechanics.Parse.Suppliers;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Parse.OperationsParsers
{
    internal abstract class BaseOperationParser : IOperationParser
    {
        private readonly string marker;
        protected readonly IOperationParserFactory operationFactory;
        protected readonly IAntlrProcessor antlrProcessor;

        protected BaseOperationParser(string marker, IOperationParserFactory operationFactory, IAntlrProcessor antlrProcessor)
        {
            this.marker = marker;
            this.operationFactory = operationFactory;
            this.antlrProcessor = antlrProcessor;
        }

        /// <summary>
        /// Only the local name is compared, so an element's XML namespace plays no part in
        /// matching.
        /// </summary>
        public bool Matches(XElement element) => element.Name.LocalName == marker;
        public abstract IOperation Create(XElement element);

        /// <summary>
        /// A missing 'type' attribute yields defaultType, which is Decimal unless given. The
        /// recognised names are matched case-sensitively, so type="Date" throws ArgumentException
        /// just like any unknown value.
        /// </summary>
        public static ValueType GetValueType(XElement element, ValueType defaultType = ValueType.Decimal)
        {
            var rawType = element.Attribute("type")?.Value;
            return rawType == null ? defaultType :
                   rawType == "string" ? ValueType.String :
                   rawType == "fraction" ? ValueType.Fraction :
                   rawType == "date" ? ValueType.Date :
                   rawType == "decimal" ? ValueType.Decimal :
                   rawType == "bool" ? ValueType.Bool :
                   rawType == "jsonObject" ? ValueType.JsonObject :
                   rawType == "jsonList" ? ValueType.JsonList :
                   rawType == "jsonHashSet" ? ValueType.JsonHashSet :
                   throw new System.ArgumentException($"Неизвестный тип (атрибут 'type') для операции '{element.Name.LocalName}': {rawType}");
        }
    }
}
