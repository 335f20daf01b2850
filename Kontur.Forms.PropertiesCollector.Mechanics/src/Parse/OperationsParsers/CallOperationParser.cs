/*
 * Turns a 'call' XML element into either an internal call operation or an external method call
 * operation, building every child operation through the shared operation factory. The 'mode'
 * attribute chooses the branch: internal calls carry a name plus operations, external calls carry
 * a method signature, argument operations and a target.
 */
using System;
using System.Linq;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Operations;
using Kontur.Forms.PropertiesCollector.Mechanics.Parse.AuxiliaryParsers;
using Kontur.Forms.PropertiesCollector.Mechanics.Parse.Suppliers;
using Kontur.Forms.Flash.Utils.Emit;
using System.Xml.Linq;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Parse.OperationsParsers
{
    internal class CallOperationParser : BaseOperationParser
    {
        public CallOperationParser(IOperationParserFactory operationFactory, IAntlrProcessor antlrProcessor)
            : base("call", operationFactory, antlrProcessor)
        {
        }

        public override IOperation Create(XElement element)
        {
            // A missing 'mode' means internal; any other value, not only "external", takes the
            // external branch.
            string mode = element.Attribute("mode")?.Value ?? "internal";
            var elements = element.Elements().ToArray();

            if (mode == "internal")
            {
                string name = element.Attribute("name")?.Value ?? throw new InvalidOperationException("У элемента 'call' должен быть атрибут 'name'");
                // All children are argument operations here, and any number of them, including
                // none, is accepted.
                var operations = elements.Select(el => operationFactory.Create(el)).ToList();
                return new CallOperation(name, operations);
            }
            else
            {
                string method = element.Attribute("method")?.Value
                    ?? throw new InvalidOperationException("У элемента 'call' должен быть атрибут 'method' (mode=`external`)");
                if (elements.Length != 2)
                    throw new InvalidOperationException("У элемента 'call' должно быть два ребенка (mode=`external`)");
                // Arguments come from the children of the first child, not from the first child
                // itself; the second child is parsed as one target operation.
                var operations = elements.First().Elements()
                    .Select(el => operationFactory.Create(el))
                    .ToList();
                var target = operationFactory.Create(elements.ElementAt(1));
                // The signature string is split into a name and parameter descriptions, and the
                // raw string is still handed to the operation as well.
                var (methodName, parametersDescriptions) = MethodDescription.Parse(method);
                return new ExternalCallOperation(methodName, parametersDescriptions, operations, target, method);
            }
        }
    }
}
