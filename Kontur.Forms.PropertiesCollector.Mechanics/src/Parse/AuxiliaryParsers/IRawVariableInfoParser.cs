/*
 * Declares a parser that turns one XML element into a non-null list of IRawVariableInfo, given a
 * non-null list of pairs of aggregate variable name and type name.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using JetBrains.Annotations;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Parse.AuxiliaryParsers
{
  internal interface IRawVariableInfoParser
  {
    [NotNull]
    List<IRawVariableInfo> Parse([NotNull] XElement element, [NotNull] List<(string agrVarName, string typeName)> aggrTypes);
    
    bool IsSuitable(XElement arg);
  }
}
