/*
 * Parses a calculated variable from an XML element, and IsSuitable reports whether the element is
 * of a form it handles.
 */
using System.Xml.Linq;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Parse.AuxiliaryParsers
{
    internal interface ICalculatedVariableInfoParser
    {
        bool IsSuitable(XElement element);
        ICalculatedVariableInfo Parse(XElement element);
    }
}
