/*
 * Parses a function description from an XML element, and IsSuitable reports whether the element
 * fits.
 */
using System.Xml.Linq;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Parse.AuxiliaryParsers
{
    internal interface IFunctionInfoParser
    {
        IFunctionInfo Parse(XElement element);
        bool IsSuitable(XElement element);
    }
}
