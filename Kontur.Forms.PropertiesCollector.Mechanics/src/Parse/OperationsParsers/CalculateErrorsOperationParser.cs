/*
 * Parses a 'calculateErrors' element into a CalculateErrorsOperation.
 */
using System.Xml.Linq;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Operations;
using Kontur.Forms.PropertiesCollector.Mechanics.Parse.AuxiliaryParsers;
using Kontur.Forms.PropertiesCollector.Mechanics.Parse.Suppliers;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Parse.OperationsParsers
{
    internal class CalculateErrorsOperationParser : BaseOperationParser
    {
        public CalculateErrorsOperationParser(IOperationParserFactory operationFactory, IAntlrProcessor antlrProcessor) : base("calculateErrors", operationFactory, antlrProcessor)
        {
        }

        /// <summary>
        /// The element's attributes and children are ignored. Every matching element yields a new
        /// operation built with no arguments.
        /// </summary>
        public override IOperation Create(XElement element) => new CalculateErrorsOperation();
    }
}
