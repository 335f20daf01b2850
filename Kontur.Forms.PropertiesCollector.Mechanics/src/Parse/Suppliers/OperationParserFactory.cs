/*
 * Holds one instance of every concrete BaseOperationParser subclass in this assembly. It sends
 * each XML element to the parser whose marker matches it. Parsers receive this factory so they can
 * build nested operations through it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Kontur.Forms.Core.TypeLoading;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Operations;
using Kontur.Forms.PropertiesCollector.Mechanics.Parse.AuxiliaryParsers;
using Kontur.Forms.PropertiesCollector.Mechanics.Parse.OperationsParsers;


namespace Kontur.Forms.PropertiesCollector.Mechanics.Parse.Suppliers
{
    internal class OperationParserFactory : IOperationParserFactory
    {
        private readonly List<IOperationParser> parsers;


        public OperationParserFactory(AntlrProcessor antlrProcessor)
        {
            // Each subclass needs a public constructor taking this factory and the ANTLR
            // processor, or Activator.CreateInstance throws. While those constructors run, parsers
            // is still unassigned, so they must not call Create.
            parsers = Assembly.GetAssembly(GetType())
                              .GetLoadableTypes()
                              .Where(x => x.IsSubclassOf(typeof(BaseOperationParser)) &&
                                          !x.IsAbstract)
                              .Select(x => Activator.CreateInstance(x, this, antlrProcessor)).Cast<IOperationParser>()
                              .ToList();
        }

        public IOperation Create(XElement element)
        {
            // SingleOrDefault throws InvalidOperationException when two parsers match one element,
            // for example two that share a marker.
            var parser = FindParser(element);
            if (parser == null)
                throw new NotImplementedException($"Неизвестная операция '{element.Name.LocalName}'");

            return parser.Create(element);
        }

        /// <summary>
        /// Returns default when no parser is a T, and throws when several are, subclasses of T
        /// included.
        /// </summary>
        public T FindParser<T>() where T : IOperationParser => (T)parsers.SingleOrDefault(p => p is T);


        private IOperationParser FindParser(XElement element) => parsers.SingleOrDefault(p => p.Matches(element));
    }
}
