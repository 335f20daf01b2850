/*
 * Tells whether a name is one of the four SQL Server system databases.
 */
namespace TelnoVik.GARLENOR.LandaNex.Tools.DbService
{
    #region using

    using System;
    using System.Linq;

    #endregion

    public class MSSqlDBDetector : IMSSqlDBDetector
    {
        public bool IsSystemDB(string name)
        {
            if(name == null)
                throw new ArgumentNullException("name");
            // Because the name is trimmed and compared without regard to case, " MASTER " counts
            // as a system database.
            return systemDbNames.Contains(name.Trim(), StringComparer.InvariantCultureIgnoreCase);
        }

        private readonly string[] systemDbNames = new[] {"master", "model", "msdb", "tempdb"};
    }
}
