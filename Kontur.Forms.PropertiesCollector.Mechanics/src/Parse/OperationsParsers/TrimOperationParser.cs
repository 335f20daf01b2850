/*
 * Builds a TrimOperation from one child operand, parsed by the factory, and an optional chars
 * attribute whose characters are passed on as an array.
 */
using System;
using System.Linq;
using System.Xml.Linq;

using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Operations;
using Kontur.Forms.PropertiesCollector.Mechanics.Parse.AuxiliaryParsers;
using Kontur.Forms.PropertiesCollector.Mechanics.Parse.Suppliers;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Parse.OperationsParsers
{
    internal class TrimOperationParser : BaseOperationParser
    {
        public TrimOperationParser(IOperationParserFactory operationFactory, IAntlrProcessor antlrProcessor)
            : base("trim", operationFactory, antlrProcessor)
        {
        }

        public override IOperation Create(XElement element)
        {
            // Only one child is allowed; the characters come from the attribute, not from a child
            // element.
            if (element.Elements().Count() != 1)
                throw new InvalidOperationException("У элемента 'trim' должен быть один ребёнок");
            XElement operandElement = element.Elements().Single();
            // Without the attribute trimChars is null; with chars="-_" it becomes the array ['-',
            // '_'].
            char[] trimChars = element.Attribute("chars")?.Value.ToCharArray();
            return new TrimOperation(operationFactory.Create(operandElement), trimChars);
        }
    }
}
