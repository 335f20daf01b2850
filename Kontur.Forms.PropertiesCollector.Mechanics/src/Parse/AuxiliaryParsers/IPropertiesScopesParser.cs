/*
 * Declares a properties scope parser: IsSuitable tests an XML element, and Parse turns a non-null
 * element into a non-null IPropertiesScope.
 */
using System.Xml.Linq;
using JetBrains.Annotations;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Parse.AuxiliaryParsers
{
  internal interface IPropertiesScopesParser
  {
    [NotNull]
    IPropertiesScope Parse([NotNull] XElement element);
    bool IsSuitable([NotNull] XElement element);
  }
}
