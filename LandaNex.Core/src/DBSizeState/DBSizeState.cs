/*
 * Database size stages; OK comes first, so it is the default.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.DBSizeState
{
  public enum DBSizeState
  {
    OK,
    FirstWarning,
    LastWarning,
    Embargo
  }
}
