using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlServerCe;

namespace TelnoVik.GARLENOR.LandaNex.Tools.DbService
{
    /// <summary>
    /// Commands and parameters of the right provider for the service's server (SQL Server or its compact
    /// edition). Parameter names are given without "@"; the SQL refers to them as @Name.
    /// </summary>
    public static class DbCommandHelper
    {
        public static IDbCommand CreateCommand(string sql, IDbConnection connection, IDbService dbService)
        {
            var command = connection.CreateCommand();
            command.CommandText = sql;
            // The compact edition accepts no timeout other than 0.
            if(dbService.ServerType == ServerTypes.MSSql && dbService.DbSettingInformation.CommandTimeout >= 0)
                command.CommandTimeout = dbService.DbSettingInformation.CommandTimeout;
            return command;
        }

        public static IDbCommand CreateCommand(string sql, IDbTransaction transaction, IDbService dbService)
        {
            var command = CreateCommand(sql, transaction.Connection, dbService);
            command.Transaction = transaction;
            return command;
        }

        public static int ExecuteNonQueryCommand(string sql, IDbTransaction transaction, IDbService dbService)
        {
            using(var command = CreateCommand(sql, transaction, dbService))
                return command.ExecuteNonQuery();
        }

        public static IDbDataParameter CreateDataParameter(string name, SqlDbType type, IDbService dbService)
        {
            switch(dbService.ServerType)
            {
            case ServerTypes.MSSql:
                return new SqlParameter(name, type);
            case ServerTypes.MSSqlCE:
                return new SqlCeParameter(name, type);
            default:
                throw new NotSupportedException("Неподдерживаемый тип сервера БД: " + dbService.ServerType);
            }
        }

        public static IDbDataParameter CreateParameterWithValue(string name, SqlDbType type, object value, IDbService dbService)
        {
            var parameter = CreateDataParameter(name, type, dbService);
            parameter.Value = value ?? DBNull.Value;
            return parameter;
        }

        /// <summary>
        /// Sets the value of the command's parameter created by CreateDataParameter (type is the one it was created with).
        /// </summary>
        public static void SetParamValue(this IDbCommand command, string name, object value, SqlDbType type)
        {
            var parameter = (IDbDataParameter)command.Parameters[name];
            parameter.Value = value ?? DBNull.Value;
        }
    }
}
