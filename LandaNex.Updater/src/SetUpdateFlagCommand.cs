/*
 * Keeps the update-in-progress mark in the parameters table as the row DbIsUpdating, "1" while an
 * update runs and "0" after it. An instance is a Command that writes its fixed value on Execute,
 * so one instance with true and one with false bracket the update steps. IsSet reads the mark
 * back. SetParameter is the shared write that ComponentVersionsHelper also uses.
 */
using System;
using System.Data;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Tools.Commands;
using TelnoVik.GARLENOR.LandaNex.Tools.DbService;

namespace TelnoVik.GARLENOR.LandaNex.Updater
{
    /// <summary>
    /// Sets or clears the "database is being updated" mark, the DbIsUpdating row of the parameters table.
    /// </summary>
    public class SetUpdateFlagCommand : Command
    {
        /// <summary>
        /// value picks both the title and the stored text: true marks the start of an update, false
        /// its end.
        /// </summary>
        public SetUpdateFlagCommand([NotNull] IDbService dbService, bool value)
            : base(value ? "Начало обновления базы данных" : "Завершение обновления базы данных")
        {
            this.dbService = dbService ?? throw new ArgumentNullException(nameof(dbService));
            this.value = value;
        }

        public override void Execute()
        {
            SetParameter(dbService, updatingParameterName, value ? "1" : "0");
        }

        /// <summary>
        /// True when an update was started and not finished.
        /// </summary>
        public static bool IsSet([NotNull] IDbService dbService)
        {
            using(var connection = dbService.CreateConnection())
            {
                connection.Open();
                using(var command = DbCommandHelper.CreateCommand(selectParameter, connection, dbService))
                {
                    command.Parameters.Add(DbCommandHelper.CreateParameterWithValue("paramName", SqlDbType.NVarChar, updatingParameterName, dbService));
                    // Convert.ToString turns a missing row (null) or DBNull into an empty string,
                    // so only the exact text "1" counts as set.
                    return Convert.ToString(command.ExecuteScalar()) == "1";
                }
            }
        }

        internal static void SetParameter([NotNull] IDbService dbService, [NotNull] string name, [NotNull] string parameterValue)
        {
            using(var connection = dbService.CreateConnection())
            {
                connection.Open();
                // Delete and insert share one transaction, so a committed write leaves exactly one
                // row with the name; a failure before Commit undoes both when the transaction is
                // disposed.
                using(var transaction = connection.BeginTransaction())
                {
                    // Delete comes first, which makes the pair replace any earlier rows with the
                    // name instead of adding a duplicate.
                    foreach(var sql in new[] {deleteParameter, insertParameter})
                        using(var command = DbCommandHelper.CreateCommand(sql, transaction, dbService))
                        {
                            command.Parameters.Add(DbCommandHelper.CreateParameterWithValue("paramName", SqlDbType.NVarChar, name, dbService));
                            command.Parameters.Add(DbCommandHelper.CreateParameterWithValue("paramValue", SqlDbType.NVarChar, parameterValue, dbService));
                            command.ExecuteNonQuery();
                        }
                    transaction.Commit();
                }
            }
        }

        /// <summary>
        /// The row name shared by Execute and IsSet.
        /// </summary>
        private const string updatingParameterName = "DbIsUpdating";
        private const string selectParameter = "select paramValue from parameters where paramName = @paramName";
        private const string deleteParameter = "delete from parameters where paramName = @paramName";
        private const string insertParameter = "insert into parameters (paramName, paramValue) values (@paramName, @paramValue)";

        private readonly IDbService dbService;
        private readonly bool value;
    }
}
