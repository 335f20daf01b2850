/*
 * SQL Server implementation of the database service. It builds connection strings from
 * DbSettingInformation and opens connections to the configured database or to master. It also
 * checks whether the database exists, creates it, counts active sessions and supplies an
 * MsSqlBackuper built around itself. Existence checks, creation and restore go through master, so
 * they do not depend on the target database. Names and values put into SQL text are escaped with
 * EscapeIdentifier or EscapeLiteral.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using log4net;
using TelnoVik.GARLENOR.LandaNex.Tools.DbService.Backuper;
using TelnoVik.GARLENOR.LandaNex.Tools.DbService.Backuper.DocumentContents;

namespace TelnoVik.GARLENOR.LandaNex.Tools.DbService
{
    public class MSSqlService : MSSqlServiceBase
    {
        public MSSqlService(DbSettingInformation dbSettingInformation, IFileSystemUtils fileSystemUtils) : base(dbSettingInformation)
        {
            // The backuper gets this instance, so its Restore can cast back to MSSqlService to
            // reach CreateConnectionToMasterDb.
            backuper = new MsSqlBackuper(this, fileSystemUtils);
        }

        public override void ClearAllPools()
        {
            // Clears the process-wide SqlClient pools, so idle pooled connections stop showing up
            // as sessions in the count.
            SqlConnection.ClearAllPools();
        }

        public override HibernateSettings GetHibernateSettings()
        {
            return new HibernateSettings("NHibernate.Dialect.MsSql2005Dialect", "NHibernate.Driver.SqlClientDriver");
        }

        public override IDbConnection CreateConnection()
        {
            return new SqlConnection(ConnectionString);
        }

        public override int GetConnectionCount()
        {
            using (var connection = CreateConnection())
            {
                try
                {
                    connection.Open();
                    // Counts the server processes attached to the database by name, e.g. three
                    // open sessions give 3.
                    return (int)new SqlCommand(string.Format(connectionCountSql, EscapeLiteral(dbSettingInformation.Database)),
                                               (SqlConnection)connection).ExecuteScalar();
                }
                catch (Exception ex)
                {
                    logger.Error("Ошибка открытия подключения к серверу БД", ex);
                    // Any failure is logged and reported as -1, which ends the wait loop in
                    // CheckNoConnectionsToDb just as 0 does.
                    return -1;
                }
            }
        }

        public SqlConnection CreateConnectionToMasterDb()
        {
            return new SqlConnection(GetConnectionString("master"));
        }

        public override IDbBackuper Backuper { get { return backuper; } }
        public override ServerTypes ServerType { get { return ServerTypes.MSSql; } }

        public override bool HasDatabase()
        {
            try
            {
                var hasDatabase = HasDatabaseInternal();
                // When master reports the database, a real connection is opened too, so missing
                // rights or bad credentials show up here as exceptions.
                if (hasDatabase)
                {
                    using (var dbConnection = CreateConnection())
                        dbConnection.Open();
                }
                return hasDatabase;
            }
            catch (Exception ex)
            {
                logger.Error("Ошибка при подключении к БД", ex);
                if (ex is SqlException)
                {
                    // SQL Server error 4060 maps to a message about access rights and 18456 to a
                    // message about login; other errors get the raw message appended.
                    if (SqlExceptionIsMatched(ex as SqlException, MsSqlErrors.CannotOpenDb))
                        throw new DbApplicationException("Ошибка при подключении к базе данных. Проверьте права доступа для соединения с базой данных.", ex);
                    if (SqlExceptionIsMatched(ex as SqlException, MsSqlErrors.InvalidUser))
                        throw new DbApplicationException("Ошибка при подключении к базе данных. Проверьте имя пользователя и пароль для соединения с базой данных.", ex);
                }
                throw new DbApplicationException("Ошибка при подключении к базе данных.\n" + ex.Message, ex);
            }
        }

        internal static string EscapeLiteral(string value)
        {
            // Doubles single quotes for use inside a quoted literal, e.g. it's becomes it''s; null
            // stays null.
            return value == null ? null : value.Replace("'", "''");
        }

        internal static string EscapeIdentifier(string value)
        {
            // Doubles closing brackets for a bracketed name, e.g. a]b becomes a]]b inside [ ].
            return value == null ? null : value.Replace("]", "]]");
        }

        protected override string CreateConnectionString()
        {
            return GetConnectionString(DbSettingInformation.Database);
        }

        protected override void CreateEmptyDatabase()
        {
            using (var connection = CreateConnectionToMasterDb())
            {
                var commandText = "create database [" + EscapeIdentifier(DbSettingInformation.Database) + "]";
                ExecuteCommands(connection, new[] { commandText });
            }
        }

        private bool HasDatabaseInternal()
        {
            using (var dbConnection = CreateConnectionToMasterDb())
            {
                dbConnection.Open();
                // db_id returns NULL for an unknown name, which arrives as DBNull and so yields
                // false.
                return new SqlCommand(string.Format(selectDbId, EscapeLiteral(DbSettingInformation.Database)), dbConnection).ExecuteScalar() != DBNull.Value;
            }
        }

        private bool SqlExceptionIsMatched(SqlException sqlException, int errorCode)
        {
            // True when any error in the exception's collection has the given number.
            return sqlException.Errors.Cast<SqlError>().Any(sqlError => sqlError.Number == errorCode);
        }

        private string GetConnectionString(string dbName)
        {
            var connectionStringBuilder = new SqlConnectionStringBuilder();
            connectionStringBuilder.IntegratedSecurity = DbSettingInformation.IntegratedSecurity;
            connectionStringBuilder.DataSource = DbSettingInformation.DataSource;
            // An empty name leaves InitialCatalog unset, so the login's default database is used.
            if (!string.IsNullOrEmpty(dbName))
                connectionStringBuilder.InitialCatalog = dbName;
            connectionStringBuilder.Pooling = true;
            // A fixed session language keeps date formats and server messages the same whatever
            // the login's default language is.
            connectionStringBuilder.CurrentLanguage = "us_english";
            connectionStringBuilder.UserID = DbSettingInformation.UserId;
            connectionStringBuilder.Password = DbSettingInformation.Password;
            var connectionString = connectionStringBuilder.ToString();
            // The string is built before the password is masked, so the returned value keeps the
            // real password and only the logged copy shows asterisks.
            if (!string.IsNullOrEmpty(connectionStringBuilder.Password))
                connectionStringBuilder.Password = "*****";
            logger.Debug("connectionString: " + connectionStringBuilder);
            return connectionString;
        }

        private readonly MsSqlBackuper backuper;

        private const string connectionCountSql = "SELECT COUNT(dbid) FROM sys.sysprocesses WHERE dbid > 0 and DB_NAME(dbid) = '{0}' GROUP BY dbid";
        private const string selectDbId = "select db_id('{0}')";

        private static class MsSqlErrors
        {
            public const int CannotOpenDb = 4060;
            public const int InvalidUser = 18456;
        }
    }
}
