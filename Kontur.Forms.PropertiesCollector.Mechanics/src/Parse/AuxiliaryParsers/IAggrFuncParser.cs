/*
 * Reads from an XML document the aggregate functions declared for a variable element, each paired
 * with its match string.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Parse.AuxiliaryParsers
{
    internal interface IAggrFuncParser
    {
        List<(string aggrFunc, string match)> GetAggrFuncs(XDocument xml, XElement variable);
    }
}
