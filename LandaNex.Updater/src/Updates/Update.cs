using System;
using System.Data;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Tools.Commands;
using TelnoVik.GARLENOR.LandaNex.Tools.DbService;

namespace TelnoVik.GARLENOR.LandaNex.Updater.Updates
{
    /// <summary>
    /// One step of the update chain: it is needed while the database is below TargetVersion, and after it
    /// has run the database is marked with TargetVersion.
    /// </summary>
    public abstract class Update : Command, IUpdateCommand
    {
        protected Update([NotNull] IDbService dbService, [NotNull] Version sourceVersion, [NotNull] Version targetVersion)
            : base(string.Format("Обновление базы данных с версии {0} до версии {1}", sourceVersion, targetVersion))
        {
            DbService = dbService ?? throw new ArgumentNullException(nameof(dbService));
            SourceVersion = sourceVersion ?? throw new ArgumentNullException(nameof(sourceVersion));
            TargetVersion = targetVersion ?? throw new ArgumentNullException(nameof(targetVersion));
        }

        public Version SourceVersion { get; }

        public Version TargetVersion { get; }

        public override bool IsActual()
        {
            return DbService.GetDbVersion() < TargetVersion;
        }

        public override void Execute()
        {
            using(var connection = DbService.CreateConnection())
                DoDbExecute(connection);
            SetDbVersion(DbService, TargetVersion);
        }

        /// <summary>
        /// Gets a closed connection; the update opens and closes it itself.
        /// </summary>
        protected abstract void DoDbExecute([NotNull] IDbConnection dbConnection);

        [NotNull]
        protected IDbService DbService { get; }

        /// <summary>
        /// Progress of a long update: how many items of the total are done.
        /// </summary>
        public event Action<int, int> SubTaskProcessed;

        protected void OnSubTaskProcessedEvent(int processedCount, int totalCount)
        {
            SubTaskProcessed?.Invoke(processedCount, totalCount);
        }

        internal static void SetDbVersion([NotNull] IDbService dbService, [NotNull] Version version)
        {
            SetUpdateFlagCommand.SetParameter(dbService, MSSqlServiceBase.DbVersionParameterName, version.ToString());
        }
    }
}
