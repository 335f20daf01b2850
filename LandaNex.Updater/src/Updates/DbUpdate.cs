using System;

using JetBrains.Annotations;

using log4net;

using TelnoVik.GARLENOR.LandaNex.Tools.DbService;

namespace TelnoVik.GARLENOR.LandaNex.Updater.Updates
{
    /// <summary>
    /// An update written in code (a data migration) rather than as an SQL script.
    /// </summary>
    public abstract class DbUpdate : Update
    {
        protected DbUpdate([NotNull] IDbService dbService, [NotNull] Version sourceVersion, [NotNull] Version targetVersion)
            : base(dbService, sourceVersion, targetVersion)
        {
        }

        protected static readonly ILog logger = LogManager.GetLogger("Updater");
    }
}
