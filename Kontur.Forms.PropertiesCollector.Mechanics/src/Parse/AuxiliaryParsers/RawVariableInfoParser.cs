/*
 * Parses a 'variable' element that has a 'match' attribute and no child elements into raw variable
 * descriptions. FlashPath.Combine joins the match with the optional select, and the ANTLR
 * processor handles the result. The returned list holds the raw infos reported by the
 * PathContainer, followed by this variable's own RawVariableInfo, which is built from the
 * container's path, filter info and function call infos.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary;
using Kontur.Forms.PropertiesCollector.Mechanics.Parse.Suppliers;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Parse.AuxiliaryParsers
{
    internal class RawVariableInfoParser : IRawVariableInfoParser
    {
        private readonly IAntlrProcessor antlrProcessor;

        public RawVariableInfoParser(IAntlrProcessor antlrProcessor)
        {
            this.antlrProcessor = antlrProcessor;
        }

        public List<IRawVariableInfo> Parse(XElement element, List<(string, string)> aggrFuncs)
        {
            if (!IsSuitable(element))
                throw new InvalidOperationException(
                    "Для описания сырых данных из xml у элемента 'variable' должен быть атрибут 'name', 'match' и 'select' и не должно быть детей");

            var name = element.Attribute("name")?.Value;
            
            if (name == null)
                throw new InvalidOperationException(
                    "У элемента 'variable' должен быть атрибут 'name'");

            var match = element.Attribute("match").Value;
            var select = element.Attribute("select")?.Value;
            var path = FlashPath.Combine(match, select);
            PathContainer container = antlrProcessor.Process(path);
            var resultInfos = container.RawVariableInfos;

            // Only the match is tested for '*', so a wildcard that appears only in 'select' gets
            // an empty aggregate list.
            var symbolAggrFuncs = match.Contains("*") ? aggrFuncs : new List<(string func, string match)>();

            // This variable is appended after the entries the container reported, so it is always
            // the last item in the result.
            resultInfos.Add(new RawVariableInfo(name, container.Path, container.PathPrefixToFilterInfo, false, symbolAggrFuncs, null, container.FunctionCallInfos));

            return resultInfos;
        }

        public bool IsSuitable(XElement element) =>
            element.Name.LocalName == "variable"
            && element.Attribute("match") != null &&
            !element.HasElements;
    }
}
