/*
 * Declares a factory that builds a non-null IOperation from a non-null XML element and, through
 * FindParser, returns a parser of a requested IOperationParser type.
 */
using System.Xml.Linq;
using JetBrains.Annotations;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Operations;
using Kontur.Forms.PropertiesCollector.Mechanics.Parse.OperationsParsers;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Parse.Suppliers
{
  internal interface IOperationParserFactory
  {
    [NotNull]
    IOperation Create([NotNull] XElement element);

    T FindParser<T>() where T : IOperationParser;
  }
}
