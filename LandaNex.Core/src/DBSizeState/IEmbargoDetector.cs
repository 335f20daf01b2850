/*
 * Contract exposing whether embargo mode is on, plus the DBEdition.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.DBSizeState
{
  public interface IEmbargoDetector
  {
    bool InEmbargoMode { get; }
    DBEdition DBEdition { get; }
  }
}
