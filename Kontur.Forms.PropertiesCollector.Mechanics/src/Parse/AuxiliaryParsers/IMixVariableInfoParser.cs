/*
 * Parses a mix variable from an XML element together with its aggregate functions, returning the
 * mix variable along with the auxiliary raw variables it yields.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Parse.AuxiliaryParsers
{
    internal interface IMixVariableInfoParser
    {
        (List<IRawVariableInfo> auxVariables, IMixVariableInfo variableInfo) Parse(XElement element, 
            List<(string aggrFunc, string match)> aggrFuncs);

        bool IsSuitable(XElement element);
    }
}
