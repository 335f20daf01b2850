/*
 * Builds a FunctionInfo from a 'function' element. The element needs a 'name' attribute and
 * exactly two child elements, 'parameters' and 'body', and the body must hold one element. Each
 * child of 'parameters' becomes a FunctionParameter in document order. The body's single element
 * is turned into an operation by the operation parser factory. IsSuitable checks only the element
 * name, so Parse reports every structural error as InvalidOperationException.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using Kontur.Forms.PropertiesCollector.Mechanics.Parse.OperationsParsers;
using Kontur.Forms.PropertiesCollector.Mechanics.Parse.Suppliers;
using ValueType = Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary.ValueType;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Parse.AuxiliaryParsers
{
    internal class FunctionInfoParser: IFunctionInfoParser
    {
        private readonly IOperationParserFactory operationFactory;

        public FunctionInfoParser(
            IOperationParserFactory operationFactory)
        {
            this.operationFactory = operationFactory;
        }

        public IFunctionInfo Parse(XElement element)
        {
            var name = element.Attribute("name")?.Value;
            if (name == null)
                throw new InvalidOperationException("У элемента 'function' должен присутствовать атрибут 'name'");

            // If 'parameters' or 'body' appears twice, SingleOrDefault throws here with its own
            // message before the custom check below runs.
            var parameters = element.Elements().SingleOrDefault(el => el.Name.LocalName == "parameters");
            var body = element.Elements().SingleOrDefault(el => el.Name.LocalName == "body");


            // Requiring both to be found and a total of two children rules out any extra sibling
            // elements.
            if ((parameters == null || body == null) || !(element.Elements().Count() == 2))
                throw new InvalidOperationException(
                    "У элемента 'function' должно быть ровно два ребёнка: 'parameters' и 'body'");

            if (!(body.Elements().Count() == 1))
                throw new InvalidOperationException("Тело function'a должно иметь одного ребенка");

            // Any child element name is accepted as a parameter; only its 'name' attribute is
            // required. An empty 'parameters' gives a function with no parameters.
            var functionParameters = parameters.Elements()
                .Select(el => ParseParameter(el, name))
                .ToArray();

            var bodyOperation = operationFactory.Create(body.Elements().Single());

            return new FunctionInfo(name, functionParameters, bodyOperation);
        }

        public bool IsSuitable(XElement element) => element.Name.LocalName == "function";

        /// <summary>
        /// The function name is passed in only so that the error message can say which function is
        /// missing a parameter name.
        /// </summary>
        private IFunctionParameter ParseParameter(XElement element, string callName)
        {
            var name = element.Attribute("name")?.Value;

            if (name == null)
                throw new InvalidOperationException($"У параметра 'function' {callName} должен присутствовать атрибут 'name'");

            // Decimal is passed as the fallback type, while mix variables pass String.
            ValueType valueType = BaseOperationParser.GetValueType(element, ValueType.Decimal);

            return new FunctionParameter(name, valueType);
        }
    }
}
