using System;
using System.Data;

using TelnoVik.GARLENOR.LandaNex.Tools.DbService;

namespace TelnoVik.GARLENOR.LandaNex.Updater.Updates
{
    /// <summary>
    /// Changes nothing in the database; only moves its version mark from the source to the target version.
    /// </summary>
    public class EmptyDbUpdate : DbUpdate
    {
        public EmptyDbUpdate(IDbService dbService, Version sourceVersion, Version targetVersion)
            : base(dbService, sourceVersion, targetVersion)
        {
        }

        protected override void DoDbExecute(IDbConnection dbConnection)
        {
        }
    }
}
