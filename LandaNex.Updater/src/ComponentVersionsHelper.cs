/*
 * Reads and writes named values in the parameters table. FindValue queries one row on a connection
 * it opens and closes itself. SetValue goes through SetUpdateFlagCommand.SetParameter, which
 * replaces any rows that have the name.
 */
using System;
using System.Data;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Tools.DbService;

namespace TelnoVik.GARLENOR.LandaNex.Updater
{
    /// <summary>
    /// Named version values of components, kept as rows of the parameters table.
    /// </summary>
    public class ComponentVersionsHelper
    {
        public ComponentVersionsHelper([NotNull] IDbService dbService)
        {
            this.dbService = dbService ?? throw new ArgumentNullException(nameof(dbService));
        }

        /// <summary>
        /// Null when no value is stored under the name.
        /// </summary>
        [CanBeNull]
        public string FindValue([NotNull] string name)
        {
            using(var connection = dbService.CreateConnection())
            {
                connection.Open();
                using(var command = DbCommandHelper.CreateCommand(selectParameter, connection, dbService))
                {
                    // The name is bound as a parameter rather than placed in the SQL text.
                    command.Parameters.Add(DbCommandHelper.CreateParameterWithValue("paramName", SqlDbType.NVarChar, name, dbService));
                    var value = command.ExecuteScalar();
                    // ExecuteScalar gives null when no row matches and DBNull when the stored
                    // value is NULL; both come back as null.
                    return value == null || value is DBNull ? null : Convert.ToString(value);
                }
            }
        }

        public void SetValue([NotNull] string name, string value)
        {
            // Deletes any rows with the name and inserts the new one in a single transaction.
            SetUpdateFlagCommand.SetParameter(dbService, name, value);
        }

        private const string selectParameter = "select paramValue from parameters where paramName = @paramName";

        private readonly IDbService dbService;
    }
}
