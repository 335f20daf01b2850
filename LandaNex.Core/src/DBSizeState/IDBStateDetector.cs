/*
 * Contract reporting the database's current DBState when asked.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.DBSizeState
{
  public interface IDBStateDetector
  {
    DBState GetCurrentState();
  }
}
