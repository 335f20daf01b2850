/*
 * Builds an IPropertySet from a property description document. The document is first rewritten by
 * the sugar preprocessor, and every later query reads that rewritten tree. From it the parser
 * gathers the non-static plugins and regex patterns in use, the property scopes, three kinds of
 * variable, function calls and the referenced aggregation functions, passing each element kind to
 * its injected parser. Mix variables add auxiliary raw variables before function calls are
 * collected, so the step order matters.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Operations;
using Kontur.Forms.PropertiesCollector.Mechanics.Parse.AuxiliaryParsers;
using Kontur.Forms.PropertiesCollector.Mechanics.Parse.OperationsParsers;
using Kontur.Forms.PropertiesCollector.Mechanics.Sugar;
using MoreLinq;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Parse
{
    internal class PropertySetParser : IPropertySetParser
    {
        private readonly IPropertiesScopesParser propertiesScopesParser;
        private readonly IRawVariableInfoParser rawVariableInfoParser;
        private readonly IMixVariableInfoParser mixVariableInfoParser;
        private readonly ICalculatedVariableInfoParser calculatedVariableInfoParser;
        private readonly IPluginOperationParser pluginOperationParser;
        private readonly IFunctionInfoParser functionInfoParser;
        private readonly ISugarPreprocessor sugarPreprocessor;
        private readonly IAggrFuncParser aggrFuncParser;

        public PropertySetParser(IPropertiesScopesParser propertiesScopesParser,
                                 IRawVariableInfoParser rawVariableInfoParser,
                                 IMixVariableInfoParser mixVariableInfoParser,
                                 ICalculatedVariableInfoParser calculatedVariableInfoParser,
                                 IPluginOperationParser pluginOperationParser,
                                 IFunctionInfoParser functionInfoParser,
                                 ISugarPreprocessor sugarPreprocessor,
                                 IAggrFuncParser aggrFuncParser)
        {
            this.propertiesScopesParser = propertiesScopesParser;
            this.rawVariableInfoParser = rawVariableInfoParser;
            this.mixVariableInfoParser = mixVariableInfoParser;
            this.calculatedVariableInfoParser = calculatedVariableInfoParser;
            this.pluginOperationParser = pluginOperationParser;
            this.functionInfoParser = functionInfoParser;
            this.sugarPreprocessor = sugarPreprocessor;
            this.aggrFuncParser = aggrFuncParser;
        }

        public IPropertySet Parse(XDocument document)
        {
            var xml = sugarPreprocessor.Preprocess(document);
            // Plugin operations are parsed only to read their names. Static ones are left out, and
            // a plugin used in several places is listed once.
            var usingPluginNames = xml
                                   .Descendants()
                                   .Where(pluginOperationParser.Matches)
                                   .Select(pluginOperationParser.Parse)
                                   .Where(x => !x.IsStatic)
                                   .Select(x => x.PluginName)
                                   .Distinct()
                                   .ToArray();
            // Regex elements are found through static members of RegexOperationParser rather than
            // the operation factory, and only distinct patterns are kept.
            var usingRegexes = xml
                               .Descendants()
                               .Where(RegexOperationParser.IsSuitable)
                               .Select(el => RegexOperationParser.CreateRegexOperation(el).Pattern)
                               .Distinct()
                               .ToArray();
            // Every scope element found anywhere in the tree is merged into one combined scope.
            var scopeInfos = xml.Descendants().Where(propertiesScopesParser.IsSuitable).Select(propertiesScopesParser.Parse).ToList();
            var combinedScopeInfo = new CombinedPropertiesScope(scopeInfos);
            
            var variables = xml.Descendants().Where(el => el.Name.LocalName == "variable").ToArray();
            // Each 'variable' element must be accepted by at least one of the three variable
            // parsers, or parsing stops with InvalidOperationException. The filters below are
            // independent, so an element accepted by more than one parser is parsed by each.
            if (variables.Any(v => (!calculatedVariableInfoParser.IsSuitable(v) && !rawVariableInfoParser.IsSuitable(v)) && !mixVariableInfoParser.IsSuitable(v)))
                throw new System.InvalidOperationException("У элемента 'variable' должны быть атрибуты 'match', 'select' и не быть детей, либо не должно быть атрибутов 'match', 'select' и должен быть ребенок ");

            var computedVariables = variables
                                    .Where(calculatedVariableInfoParser.IsSuitable)
                                    .Select(calculatedVariableInfoParser.Parse)
                                    .ToArray();

            // Each raw variable element, together with its aggregation functions, parses into a
            // collection, and the results are flattened into one list.
            var rawVariableInfos = variables
                                   .Where(rawVariableInfoParser.IsSuitable)
                                   .Select(variable => rawVariableInfoParser.Parse(variable, aggrFuncParser.GetAggrFuncs(xml, variable)))
                                   .SelectMany(x => x)
                                   .ToList();

            // Each mix variable yields its own info plus auxiliary raw variables. These are
            // appended to rawVariableInfos, so that list must exist before this step and be read
            // only after it.
            var variableInfos = new List<IMixVariableInfo>();
            variables
                .Where(mixVariableInfoParser.IsSuitable)
                .Select(variable => mixVariableInfoParser.Parse(variable, aggrFuncParser.GetAggrFuncs(xml, variable)))
                .ForEach(valueTuple =>
                {
                    rawVariableInfos.AddRange(valueTuple.auxVariables);
                    variableInfos.Add(valueTuple.variableInfo);
                });
            
            // Function calls come from suitable elements in the tree and from the calls held by
            // raw variables, including the auxiliary ones added by mix variables.
            var functionCallInfos = xml.Descendants()
                                       .Where(functionInfoParser.IsSuitable)
                                       .Select(call => functionInfoParser.Parse(call))
                                       .Concat(rawVariableInfos.SelectMany(info => info.FunctionCallInfos))
                                       .ToArray();

            // Only aggregation definitions sitting directly under an 'aggregations' element and
            // named in some aggrFunc attribute are kept. For example, if only aggrFunc="sum" is
            // used, a definition named "avg" is dropped.
            var usedAggrFuncs = new HashSet<string>(xml.Root.Descendants().Select(x => x.Attribute("aggrFunc")?.Value).Where(x => x != null));
            var aggrFunctionInfos = xml.Root.Descendants()
                .Where(functionInfoParser.IsSuitable)
                .Where(el => el.Parent?.Name.LocalName == "aggregations")
                .Where(el => usedAggrFuncs.Contains(el.Attribute("name")?.Value))
                .Select(call => functionInfoParser.Parse(call))
                .Where(info => info != null)
                .ToArray();

            // Raw variables are deduplicated by Name, and the first occurrence wins.
            var propertySet = new PropertySet(
                combinedScopeInfo,
                rawVariableInfos.DistinctBy(v => v.Name).ToArray(),
                variableInfos.ToArray(),
                computedVariables,
                usingPluginNames,
                usingRegexes,
                functionCallInfos,
                aggrFunctionInfos);
            return propertySet;
        }
    }
}
