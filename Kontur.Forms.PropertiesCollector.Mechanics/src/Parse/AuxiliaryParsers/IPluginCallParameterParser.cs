/*
 * Declares a parser that turns a plugin call parameter XML element, given the call's name, into a
 * non-null IPluginCallParameter.
 */
using System.Xml.Linq;
using JetBrains.Annotations;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Parse.AuxiliaryParsers
{
  internal interface IPluginCallParameterParser
  {
    [NotNull]
    IPluginCallParameter Parse([NotNull] XElement parameter, string pluginCallName);
  }
}
