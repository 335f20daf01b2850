/*
 * Reports the size of the current MS SQL database in megabytes by summing data-file sizes from
 * system catalog views. GetInMBs opens one connection and queries sys.database_files first and
 * sys.master_files second. It returns the first result that is not DBNull, or 0 when both give
 * nothing. The database name is fetched from the name provider on each query, and a query error is
 * logged and turned into DBNull so that the next source is tried.
 */
namespace TelnoVik.GARLENOR.LandaNex.Tools.DbService
{
    #region using

    using System;
    using System.Data;
    using System.Data.Common;

    using TelnoVik.GARLENOR.LandaNex.Tools.Log4Net.Loggers;

    #endregion

    public class MSSqlDatabaseSizeProvider : IMSSqlDatabaseSizeProvider
    {
        public MSSqlDatabaseSizeProvider([NotNull] IDbService dbService,
                                         [NotNull] IMSSqlDatabaseNameProvider databaseNameProvider,
                                         [NotNull] IRootLogger logger)
        {
            if(dbService == null)
                throw new ArgumentNullException("dbService");
            this.dbService = dbService;
            if(databaseNameProvider == null)
                throw new ArgumentNullException("databaseNameProvider");
            this.databaseNameProvider = databaseNameProvider;
            if(logger == null)
                throw new ArgumentNullException("logger");
            this.logger = logger;
        }

        public int GetInMBs()
        {
            using(IDbConnection connection = dbService.CreateConnection())
            {
                connection.Open();
                try
                {
                    object valueFromDatabaseFiles = GetFromDatabaseFilesTable(connection);
                    // SUM over no matching rows gives NULL, which arrives here as DBNull and also
                    // sends control on to the second view.
                    if(valueFromDatabaseFiles != DBNull.Value)
                        return (int)valueFromDatabaseFiles;

                    object valueFromMasterFiles = GetFromMasterFilesTable(connection);
                    if(valueFromMasterFiles != DBNull.Value)
                        return (int)valueFromMasterFiles;

                    // Zero means neither view produced a size, whether because no rows matched or
                    // because of errors that were already logged.
                    return 0;
                }
                finally
                {
                    connection.Close();
                }
            }
        }

        private object GetFromDatabaseFilesTable(IDbConnection connection)
        {
            return GetFromFilesTable(connection, "sys.database_files");
        }

        private object GetFromMasterFilesTable(IDbConnection connection)
        {
            return GetFromFilesTable(connection, "sys.master_files");
        }

        private object GetFromFilesTable(IDbConnection connection, string tableName)
        {
            // Size is counted in 8-KB pages, and each row is converted to megabytes before
            // summing: 12800 pages give 12800 * 8 / 1024 = 100. With integer arithmetic, a file
            // under 128 pages contributes 0. Type 0 keeps only data (rows) files.
            string commandText = string.Format("SELECT sum(size * {0} / {1}) FROM {2} WHERE type = 0 and name = @name", KBsPerPage, KBsPerMB, tableName);
            string databaseName = databaseNameProvider.Get();
            return TryExecuteCommand(connection, commandText, command =>
                {
                    IDbDataParameter parameter = command.CreateParameter();
                    parameter.ParameterName = "@name";
                    // A null name is sent as an empty string, so the parameter always carries a
                    // value.
                    parameter.Value = (object)databaseName ?? string.Empty;
                    command.Parameters.Add(parameter);
                    return command.ExecuteScalar();
                });
        }

        private object TryExecuteCommand(IDbConnection connection, string text, Func<IDbCommand, object> getValue)
        {
            try
            {
                using(IDbCommand command = connection.CreateCommand())
                {
                    command.CommandText = text;
                    return getValue(command);
                }
            }
            catch(Exception exception)
            {
                // Exceptions are not rethrown. Returning DBNull lets GetInMBs move on to its
                // fallback.
                logger.Error("Error while trying to execute command '" + text + "'", exception);
                return DBNull.Value;
            }
        }

        private const int KBsPerPage = 8;
        private const int KBsPerMB = 1024;

        private readonly IDbService dbService;
        private readonly IMSSqlDatabaseNameProvider databaseNameProvider;
        private readonly IRootLogger logger;
    }
}
