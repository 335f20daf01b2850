/*
 * Declares a preprocessor that takes a non-null XDocument and returns a non-null XDocument.
 */
using JetBrains.Annotations;
using Kontur.Forms.PropertiesCollector.Mechanics.Sugar.Templates;
using System.Xml.Linq;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Sugar
{
  internal interface ISugarPreprocessor
  {
    [NotNull]
    XDocument Preprocess([NotNull] XDocument document);
  }
}
