/*
 * Assembles the object graph that parses a rules XML document into a property set. Build and
 * BuildWithSupportInnerPath differ only in the sugar preprocessor they pass to BuildInternal.
 * BuildInternal creates a single Visitor, AntlrProcessor and OperationParserFactory and shares
 * them among the specialised parsers. It then combines those parsers with the preprocessor into
 * one PropertySetParser.
 */
using Kontur.Forms.PropertiesCollector.Mechanics.Parse;
using Kontur.Forms.PropertiesCollector.Mechanics.Parse.AuxiliaryParsers;
using Kontur.Forms.PropertiesCollector.Mechanics.Parse.Grammar;
using Kontur.Forms.PropertiesCollector.Mechanics.Parse.OperationsParsers;
using Kontur.Forms.PropertiesCollector.Mechanics.Parse.Suppliers;
using Kontur.Forms.PropertiesCollector.Mechanics.Sugar;

namespace Kontur.Forms.PropertiesCollector.Mechanics
{
    internal static class PropertySetParserBuilder
    {
        public static IPropertySetParser Build()
        {
            var preprocessor = SugarPreprocessorBuilder.Build();
            return BuildInternal(preprocessor);
        }

        public static IPropertySetParser BuildWithSupportInnerPath()
        {
            // Called without arguments, so multipleRoot is false and the multiple-root modifier is
            // left out.
            var preprocessor = SugarPreprocessorBuilder.BuildWithSupportInnerPath();
            return BuildInternal(preprocessor);
        }

        internal static IPropertySetParser BuildInternal(ISugarPreprocessor preprocessor)
        {
            // Instances are created in dependency order: the ANTLR processor needs the visitor,
            // the factory needs the processor, and the info, scope, variable, function,
            // aggregation and plugin parsers need the factory or the processor. Each object
            // therefore exists before anything that takes it.
            var visitor = new Visitor();
            var antlrProcessor = new AntlrProcessor(visitor);
            var operationParsersFactory = new OperationParserFactory(antlrProcessor);
            var propertyInfoParser = new PropertyInfoParser(operationParsersFactory);
            var propertyScopesParser = new PropertiesScopesParser(propertyInfoParser, operationParsersFactory);
            var rawVariableInfoParser = new RawVariableInfoParser(antlrProcessor);
            var mixVariableInfoParser = new MixVariableInfoParser(antlrProcessor, operationParsersFactory);
            var calculatedVariableInfoParser = new CalculatedVariableInfoParser(operationParsersFactory);
            var functionInfoParser = new FunctionInfoParser(operationParsersFactory);
            var aggregationParser = new AggrFuncParser(operationParsersFactory);
            var pluginOperationParser = new PluginOperationParser(operationParsersFactory, antlrProcessor);
            // The same factory and processor instances are reached through every sub-parser, so
            // any state they hold is shared across the whole parse.
            return new PropertySetParser(propertyScopesParser, rawVariableInfoParser, mixVariableInfoParser, 
                calculatedVariableInfoParser, pluginOperationParser, functionInfoParser, preprocessor, aggregationParser);
        }
    }
}
