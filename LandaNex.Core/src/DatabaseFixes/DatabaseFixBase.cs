/*
 * Abstract base for database fixes: stores the database service that subclasses run their commands
 * through, and one static logger shared by every subclass.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.DatabaseFixes
{
    using JetBrains.Annotations;

    using log4net;

    using TelnoVik.GARLENOR.LandaNex.Tools.DbService;

    public abstract class DatabaseFixBase : IDatabaseFix
    {
        protected DatabaseFixBase([NotNull] IDbService dbService)
        {
            DbService = dbService;
        }

        public abstract void Execute();

        protected readonly IDbService DbService;
        protected static readonly ILog log = LogManager.GetLogger("DbService");
    }
}
