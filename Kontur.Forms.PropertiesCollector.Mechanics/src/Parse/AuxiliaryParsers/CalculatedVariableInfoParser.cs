/*
 * Turns a 'variable' element that has no 'match' or 'select' attribute and exactly one child
 * element into a calculated variable. The variable is made from the 'name' attribute and an
 * operation that the operation parser factory builds from that child. Parse throws
 * InvalidOperationException when IsSuitable fails or the name is missing.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Operations;
using Kontur.Forms.PropertiesCollector.Mechanics.Parse.Suppliers;


namespace Kontur.Forms.PropertiesCollector.Mechanics.Parse.AuxiliaryParsers
{
    internal class CalculatedVariableInfoParser : ICalculatedVariableInfoParser
    {
        private readonly IOperationParserFactory operationFactory;

        public CalculatedVariableInfoParser(IOperationParserFactory operationFactory)
        {
            this.operationFactory = operationFactory;
        }

        public ICalculatedVariableInfo Parse(XElement element)
        {
            if (!IsSuitable(element))
                throw new InvalidOperationException("Для описания вычисляемых переменных у элемента 'variable' не должно быть атрибутов 'match' и 'select' и должен быть один ребенок");
            var name = element.Attribute("name")?.Value;
            if (name == null)
                throw new InvalidOperationException("У элемента 'variable' должен быть атрибут 'name'");

            // IsSuitable has already required exactly one child, so Single cannot meet zero or
            // several elements here.
            IOperation operation = operationFactory.Create(element.Elements().Single());
            return new CalculatedVariableInfo(name, operation);
        }

        /// <summary>
        /// Together with the raw parser (match, no children) and the mix parser (match, children),
        /// this test splits 'variable' elements by whether they have 'match'.
        /// </summary>
        public bool IsSuitable(XElement element) =>
            element.Name.LocalName == "variable"
            && element.Attribute("select") == null &&
            element.Attribute("match") == null &&
            element.Elements().Count() == 1;
    }
}
