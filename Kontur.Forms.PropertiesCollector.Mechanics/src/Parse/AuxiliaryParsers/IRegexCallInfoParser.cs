/*
 * Declares a regex call parser: IsSuitable tests an XML element, and Parse turns it into an
 * IRegexCallInfo.
 */
using System.Xml.Linq;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Parse.AuxiliaryParsers
{
  internal interface IRegexCallInfoParser
  {
    IRegexCallInfo Parse(XElement element);
    bool IsSuitable(XElement element);
  }
}
