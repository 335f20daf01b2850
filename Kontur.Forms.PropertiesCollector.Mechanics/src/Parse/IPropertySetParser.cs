/*
 * Parses a whole XML document into an IPropertySet.
 */
using System.Xml.Linq;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Parse
{
    internal interface IPropertySetParser
    {
        IPropertySet Parse(XDocument document1);
    }
}
