/*
 * Runs one named SQL script as an update step. ScriptManager turns the script name into commands,
 * and DbService executes them on the connection the base Update hands in. The base class then
 * moves the version mark.
 */
using System;
using System.Data;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Tools.DbService;

namespace TelnoVik.GARLENOR.LandaNex.Updater.Updates
{
    /// <summary>
    /// An update that runs the commands of one embedded SQL script.
    /// </summary>
    public class ScriptUpdate : Update
    {
        public ScriptUpdate([NotNull] IDbService dbService, [NotNull] Version sourceVersion, [NotNull] Version targetVersion, [NotNull] string scriptName)
            : base(dbService, sourceVersion, targetVersion)
        {
            ScriptName = scriptName ?? throw new ArgumentNullException(nameof(scriptName));
        }

        [NotNull]
        public string ScriptName { get; }

        protected override void DoDbExecute(IDbConnection dbConnection)
        {
            var commands = new ScriptManager(DbService).GetUpdateCommands(ScriptName);
            // The commands are loaded before the connection opens. The finally block closes the
            // connection even when a command fails, and the exception still propagates, so the
            // base Execute never reaches SetDbVersion.
            dbConnection.Open();
            try
            {
                DbService.ExecuteCommands(dbConnection, commands);
            }
            finally
            {
                dbConnection.Close();
            }
        }
    }
}
