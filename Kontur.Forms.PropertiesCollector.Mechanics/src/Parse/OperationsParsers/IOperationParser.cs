/*
 * Declares an operation parser that pairs the Matches check with Create, which builds a non-null
 * IOperation from a non-null XML element.
 */
using System.Xml.Linq;
using JetBrains.Annotations;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Operations;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Parse.OperationsParsers
{
  internal interface IOperationParser
  {
    [NotNull]
    IOperation Create([NotNull] XElement element);

    /// <summary>
    /// Проверяет принадлежит ли данный элемент операции.
    /// </summary>
    bool Matches([NotNull] XElement element);
  }
}
