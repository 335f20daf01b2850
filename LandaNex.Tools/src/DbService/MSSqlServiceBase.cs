using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;

using log4net;

using TelnoVik.GARLENOR.LandaNex.Tools.DbService.Backuper;

namespace TelnoVik.GARLENOR.LandaNex.Tools.DbService
{
    /// <summary>
    /// What SQL Server and its compact edition share: the cached connection string, creating the database
    /// and its tables, running commands and scripts, and the database version, which is kept as the value
    /// of the DbVersion row of the parameters table.
    /// </summary>
    public abstract class MSSqlServiceBase : IDbService
    {
        protected MSSqlServiceBase([NotNull] DbSettingInformation dbSettingInformation)
        {
            this.dbSettingInformation = dbSettingInformation ?? throw new ArgumentNullException("dbSettingInformation");
        }

        public abstract void ClearAllPools();

        public abstract HibernateSettings GetHibernateSettings();

        public abstract IDbConnection CreateConnection();

        public abstract int GetConnectionCount();

        public abstract IDbBackuper Backuper { get; }

        public abstract ServerTypes ServerType { get; }

        public abstract bool HasDatabase();

        public string ConnectionString
        {
            get { return connectionString ?? (connectionString = CreateConnectionString()); }
        }

        public DbSettingInformation DbSettingInformation
        {
            get { return dbSettingInformation; }
        }

        /// <summary>
        /// The oldest database version the updates start from.
        /// </summary>
        public Version MinimalVersion
        {
            get { return minimalVersion; }
        }

        /// <summary>
        /// Creates the database when there is none and doCreateDb (if given) agrees, then runs the create
        /// commands unless the database already has tables.
        /// </summary>
        public DbCreationResult CreateDbIfNotExists(string[] createDbTablesCommands, Func<bool> doCreateDb)
        {
            if(!HasDatabase())
            {
                if(doCreateDb != null && !doCreateDb())
                    return DbCreationResult.DbNotCreated;
                logger.Info("Создание базы данных");
                CreateEmptyDatabase();
            }
            using(var connection = CreateConnection())
            {
                connection.Open();
                var tablesCount = Convert.ToInt32(ExecuteCommandWithReturnData(connection, selectTablesCount)[0][0]);
                if(tablesCount > 0)
                    return DbCreationResult.TablesAlreadyExists;
                logger.Info("Создание таблиц базы данных");
                ExecuteCommands(connection, createDbTablesCommands);
                return DbCreationResult.TablesJustCreated;
            }
        }

        public void CreateDbEmptyIfNotExists(Func<bool> doCreateDb)
        {
            if(!HasDatabase() && (doCreateDb == null || doCreateDb()))
                CreateEmptyDatabase();
        }

        /// <summary>
        /// Runs the commands one by one, in order, on the connection (opened if it is closed).
        /// </summary>
        public void ExecuteCommands(IDbConnection connection, IEnumerable<string> commands)
        {
            foreach(var command in commands)
                ExecuteCommand(connection, command);
        }

        public void ExecuteCommand(IDbConnection connection, string commandText)
        {
            if(connection == null)
                throw new ArgumentNullException("connection");
            if(commandText == null)
                throw new ArgumentNullException("commandText");
            if(connection.State != ConnectionState.Open)
                connection.Open();
            using(var command = connection.CreateCommand())
            {
                command.CommandText = commandText;
                try
                {
                    command.ExecuteNonQuery();
                }
                catch(Exception exception)
                {
                    logger.Error("Ошибка выполнения команды: " + commandText, exception);
                    throw;
                }
            }
        }

        public IList<object[]> ExecuteCommandWithReturnData(IDbConnection connection, string commandText)
        {
            return ExecuteQuery(connection, commandText, new KeyValuePair<string, object>[0]);
        }

        /// <summary>
        /// Splits a script into its commands: a line holding only GO ends a command; empty commands are dropped.
        /// </summary>
        public string[] GetCommands(TextReader reader)
        {
            var commands = new List<string>();
            var command = new StringBuilder();
            string line;
            while((line = reader.ReadLine()) != null)
            {
                if(string.Equals(line.Trim(), "GO", StringComparison.OrdinalIgnoreCase))
                {
                    commands.Add(command.ToString());
                    command.Clear();
                }
                else
                    command.AppendLine(line);
            }
            commands.Add(command.ToString());
            return commands.Select(c => c.Trim()).Where(c => c.Length > 0).ToArray();
        }

        /// <summary>
        /// The version marked in the database; a database without the mark is at MinimalVersion.
        /// </summary>
        public Version GetDbVersion()
        {
            using(var connection = CreateConnection())
            {
                connection.Open();
                var rows = ExecuteQuery(connection, selectDbVersion, new[] {new KeyValuePair<string, object>("paramName", DbVersionParameterName)});
                return rows.Count == 0 || rows[0][0] is DBNull ? MinimalVersion : new Version(Convert.ToString(rows[0][0]));
            }
        }

        /// <summary>
        /// Name of the row of the parameters table that holds the database version.
        /// </summary>
        public const string DbVersionParameterName = "DbVersion";

        protected abstract string CreateConnectionString();

        protected abstract void CreateEmptyDatabase();

        private static IList<object[]> ExecuteQuery(IDbConnection connection, string commandText, IEnumerable<KeyValuePair<string, object>> parameters)
        {
            if(connection.State != ConnectionState.Open)
                connection.Open();
            using(var command = connection.CreateCommand())
            {
                command.CommandText = commandText;
                foreach(var pair in parameters)
                {
                    var parameter = command.CreateParameter();
                    parameter.ParameterName = "@" + pair.Key;
                    parameter.DbType = DbType.String;
                    parameter.Value = pair.Value;
                    command.Parameters.Add(parameter);
                }
                var rows = new List<object[]>();
                using(var reader = command.ExecuteReader())
                    while(reader.Read())
                    {
                        var row = new object[reader.FieldCount];
                        reader.GetValues(row);
                        rows.Add(row);
                    }
                return rows;
            }
        }

        protected static readonly ILog logger = LogManager.GetLogger("DbService");

        protected readonly DbSettingInformation dbSettingInformation;

        private string connectionString;

        private static readonly Version minimalVersion = new Version(2, 0, 0);

        private const string selectTablesCount = "select count(*) from INFORMATION_SCHEMA.TABLES where TABLE_TYPE in ('TABLE', 'BASE TABLE')";
        private const string selectDbVersion = "select paramValue from parameters where paramName = @paramName";
    }
}
