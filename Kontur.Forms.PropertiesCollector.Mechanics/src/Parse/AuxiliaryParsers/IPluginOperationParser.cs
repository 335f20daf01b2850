using System.Xml.Linq;
using JetBrains.Annotations;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Operations;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Parse.AuxiliaryParsers
{
  /// <summary>
  /// Parser for a plugin operation; call Parse only on elements for which Matches returned true.
  /// </summary>
  internal interface IPluginOperationParser
  {
    [NotNull]
    PluginOperation Parse([NotNull] XElement element);

    /// <summary>
    /// Проверяет принадлежит ли данный элемент операции плагина.
    /// </summary>
    bool Matches([NotNull] XElement element);
  }
}
