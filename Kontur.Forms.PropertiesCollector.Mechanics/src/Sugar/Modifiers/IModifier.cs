using System.Xml.Linq;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Sugar.Modifiers
{
  /// <summary>
  /// Rewrites one shorthand element in place within its root; call only when IsSuitable is true.
  /// </summary>
  internal interface IModifier
  {
    /// <param name="element">Элемент с синтаксическим сахаром</param>
    /// <param name="root">Элемент в котором находится синтаксический сахар (рутовый)</param>
    void Modify(XElement root, XElement element);

    bool IsSuitable(XElement element);
  }
}
