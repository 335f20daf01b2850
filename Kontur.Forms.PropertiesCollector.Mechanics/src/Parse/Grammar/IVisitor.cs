/*
 * Declares a visitor that maps a PathResult to a PathContainer.
 */
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Parse.Grammar
{
  internal interface IVisitor
  {
    PathContainer Visit(PathResult pathResult);
  }
}
