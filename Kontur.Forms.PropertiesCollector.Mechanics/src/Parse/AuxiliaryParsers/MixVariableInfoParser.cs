/*
 * Parses a 'variable' element that has a 'match' attribute and child elements into a mix variable.
 * The match alone, with no 'select' appended, goes through the ANTLR processor. Its PathContainer
 * supplies the path, the prefix filter info, the function call infos and any raw variables it
 * produced. The single child becomes the operation. Parse returns the container's raw variables
 * together with the new MixVariableInfo, so the caller gets both the raw data and the mixed
 * variable that reads it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Operations;
using Kontur.Forms.PropertiesCollector.Mechanics.Parse.OperationsParsers;
using Kontur.Forms.PropertiesCollector.Mechanics.Parse.Suppliers;
using ValueType = Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary.ValueType;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Parse.AuxiliaryParsers
{
    internal class MixVariableInfoParser : IMixVariableInfoParser
    {
        private readonly IAntlrProcessor antlrProcessor;
        private readonly IOperationParserFactory operationFactory;

        public MixVariableInfoParser(
            IAntlrProcessor antlrProcessor,
            IOperationParserFactory operationFactory)
        {
            this.antlrProcessor = antlrProcessor;
            this.operationFactory = operationFactory;
        }

        public (List<IRawVariableInfo>, IMixVariableInfo) Parse(XElement element, List<(string, string)> aggrFuncs)
        {
            if (!IsSuitable(element))
                throw new InvalidOperationException("Для описания сырых данных из xml у элемента 'variable' должен быть атрибут 'name', 'match' и 'select' и не должно быть детей");

            var name = element.Attribute("name")?.Value;

            if (name == null)
                throw new InvalidOperationException("У элемента 'variable' должен быть атрибут 'name'");

            // IsSuitable guarantees 'match' exists, so Value is read without a null check.
            var match = element.Attribute("match").Value;
            PathContainer container = antlrProcessor.Process(match);
            var resultInfos = container.RawVariableInfos;
            // IsSuitable only requires at least one child, and Single throws
            // InvalidOperationException if there are several.
            IOperation operation = operationFactory.Create(element.Elements().Single());

            List<(string func, string match)> symbolAggrFuncs = match.Contains("*") ? aggrFuncs : new List<(string func, string match)>();
            // String is the fallback type when the element gives none.
            ValueType valueType = BaseOperationParser.GetValueType(element, ValueType.String);

            // The container's processed path is stored, not the raw match text.
            var info = new MixVariableInfo(name, container.Path, container.PathPrefixToFilterInfo, false, symbolAggrFuncs, container.FunctionCallInfos, operation, valueType, null);
            return (resultInfos, info); 
        }

        /// <summary>
        /// Unlike the raw parser, this one requires child elements. A 'variable' with 'match'
        /// therefore goes to exactly one of the two parsers.
        /// </summary>
        public bool IsSuitable(XElement element) =>
            element.Name.LocalName == "variable" &&
            element.Attribute("match") != null &&
            element.HasElements;
    }
}
