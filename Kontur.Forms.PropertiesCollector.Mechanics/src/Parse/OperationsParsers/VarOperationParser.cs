/*
 * Turns a childless var element into a VarOperation with its required name, a value type, an
 * optional aggrFunc attribute and a path. The path comes from the match attribute of the nearest
 * ancestor that has one, run through the ANTLR processor. With no such ancestor, the path is an
 * empty string.
 */
using System;
using System.Linq;
using System.Xml.Linq;

using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Operations;
using Kontur.Forms.PropertiesCollector.Mechanics.Parse.AuxiliaryParsers;
using Kontur.Forms.PropertiesCollector.Mechanics.Parse.Suppliers;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Parse.OperationsParsers
{
    internal class VarOperationParser : BaseOperationParser
    {
        public VarOperationParser(IOperationParserFactory operationFactory, IAntlrProcessor antlrProcessor)
            : base("var", operationFactory, antlrProcessor)
        {
        }

        public override IOperation Create(XElement element)
        {
            // A var element is a leaf; any child element makes it invalid, and this is checked
            // before the attributes are read.
            if (element.HasElements)
                throw new InvalidOperationException("У элемента 'var' не должно быть детей");
            string name = element.Attribute("name")?.Value;
            if (name == null)
                throw new InvalidOperationException("У элемента 'var' должен быть атрибут 'name'");
            Dto.Auxiliary.ValueType valueType = GetValueType(element, Dto.Auxiliary.ValueType.Var);
            var aggrFunc = element.Attribute("aggrFunc")?.Value;
            // Ancestors are walked from the parent upward, so the closest match attribute wins
            // over ones further out.
            var matchValue = element.Ancestors().FirstOrDefault(x => x.Attribute("match")?.Value != null)?.Attribute("match")?.Value;
            if (matchValue == null)
                return new VarOperation(name, valueType, "", aggrFunc);
            else
            {
                // Only the Path of the processed container is passed on to the operation.
                PathContainer proccess = antlrProcessor.Process(matchValue);
                return new VarOperation(name, valueType, proccess.Path, aggrFunc);
            }
        }
    }
}
