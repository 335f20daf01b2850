/*
 * Database editions, each carrying a display label via EnumDescription. Unknown is 0, and the
 * other values run from 1 to 3.
 */
using TelnoVik.GARLENOR.LandaNex.Tools.EnumDescription;

namespace TelnoVik.GARLENOR.LandaNex.Core.DBSizeState
{
  public enum DBEdition
  {
    [EnumDescription("Unknown")] Unknown = 0,
    [EnumDescription("SQL Compact")] CE = 1,
    [EnumDescription("SQL Server Express")] Express = 2,
    [EnumDescription("SQL Standart")] StandartOrHigher = 3,
  }
}
