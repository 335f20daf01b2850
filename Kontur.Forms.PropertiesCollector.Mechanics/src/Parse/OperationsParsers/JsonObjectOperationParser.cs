/*
 * Parses a 'jsonObject' element into an operation built from key/value pairs, where each 'kvp'
 * child supplies a key operation and a value operation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Kontur.Forms.PropertiesCollector.Mechanics.Parse.AuxiliaryParsers;
using Kontur.Forms.PropertiesCollector.Mechanics.Parse.Suppliers;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Operations;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Parse.OperationsParsers
{
    internal class JsonObjectOperationParser : BaseOperationParser
    {
        public JsonObjectOperationParser(IOperationParserFactory operationFactory, IAntlrProcessor antlrProcessor)
            : base("jsonObject", operationFactory, antlrProcessor)
        {
        }

        public override IOperation Create(XElement element)
        {
            // An empty object is rejected; duplicate keys are not checked here.
            if(!element.Elements().Any())
                throw new InvalidOperationException("У элемента 'jsonObject' должен быть хотя бы один ребенок");
            // Validation runs inside the Select, but ToList forces it immediately, so a malformed
            // kvp throws from Create rather than later.
            var list = element.Elements()
                .Select(el =>
                    {
                        if (el.Name.LocalName != "kvp")
                            throw new InvalidOperationException("У элемента 'jsonObject' все дети должны быть 'kvp'");
                        if (el.Elements().Count() != 2)
                            throw new InvalidOperationException("У элемента 'kvp' должно быть два ребенка");
                        // The first kvp child is the key and the second the value; pairs stay in
                        // document order.
                        var key = operationFactory.Create(el.Elements().First());
                        var value = operationFactory.Create(el.Elements().ElementAt(1));
                        return new KeyValuePair<IOperation, IOperation>(key, value);
                    }
                ).ToList();
            return new JsonObjectOperation(list);
        }
    }
}
