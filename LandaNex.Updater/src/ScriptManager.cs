using System;
using System.IO;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Tools.DbService;

namespace TelnoVik.GARLENOR.LandaNex.Updater
{
    /// <summary>
    /// Reads the SQL scripts embedded under Scripts/ and splits them into commands for the database service.
    /// </summary>
    public class ScriptManager
    {
        public ScriptManager([NotNull] IDbService dbService)
        {
            this.dbService = dbService ?? throw new ArgumentNullException(nameof(dbService));
        }

        /// <summary>
        /// The commands that create the tables of a database at the given version (script CreateDb_{version}.sql).
        /// </summary>
        [NotNull]
        public string[] GetCreateDbCommands([NotNull] Version dbVersion)
        {
            if(dbVersion == null)
                throw new ArgumentNullException(nameof(dbVersion));
            return GetCommands(string.Format("CreateDb_{0}.sql", dbVersion));
        }

        [NotNull]
        public string[] GetUpdateCommands([NotNull] string scriptName)
        {
            return GetCommands(scriptName);
        }

        private string[] GetCommands(string scriptName)
        {
            var resourceName = resourcePrefix + scriptName;
            using(var stream = typeof(ScriptManager).Assembly.GetManifestResourceStream(resourceName))
            {
                if(stream == null)
                    throw new InvalidOperationException(string.Format("Не найден скрипт базы данных {0}.", scriptName));
                using(var reader = new StreamReader(stream))
                    return dbService.GetCommands(reader);
            }
        }

        private const string resourcePrefix = "TelnoVik.GARLENOR.LandaNex.Updater.Scripts.";

        private readonly IDbService dbService;
    }
}
