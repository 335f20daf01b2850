/*
 * Fills identifier columns on organizations and providers with the subjectId of the matching
 * subjects row. Three passes run in order: PFR organizations (value parsed into a Guid), other
 * organizations (value kept as a string, written to innKppInnFl) and providers (written to code).
 * Each pass reads through a transaction on dbConnection and writes one row at a time through a
 * transaction on a second connection. Each pass commits its own writes, so a failure in a later
 * pass leaves earlier passes committed.
 */
using System;
using System.Data;

using TelnoVik.GARLENOR.LandaNex.Tools.DbService;

namespace TelnoVik.GARLENOR.LandaNex.Updater.Updates.update_3_0
{
    public class CopyOrganizationsAndProvidersIds : DbUpdate
    {
        public CopyOrganizationsAndProvidersIds(IDbService dbService)
            : base(dbService, new Version(2, 7, 0), new Version(3, 0))
        {
        }

        protected override void DoDbExecute(IDbConnection dbConnection)
        {
            dbConnection.Open();
            try
            {
                using(var localReadConnection = DbService.CreateConnection())
                {
                    localReadConnection.Open();
                    // For PFR organizations, new Guid throws FormatException if a subjectId is not
                    // in guid form, which stops the update at that pass.
                    CopyOrgId(dbConnection, localReadConnection, getPfrOrgsIds, "organizations", "organizationId", v => new Guid(v));
                    CopyOrgId(dbConnection, localReadConnection, getFnsOrgIds, "organizations", "innKppInnFl", v => v);
                    CopyOrgId(dbConnection, localReadConnection, getProvidersCodes, "providers", "code", v => v);
                    localReadConnection.Close();
                }
            }
            finally
            {
                dbConnection.Close();
            }
        }

        /// <summary>
        /// Despite its name, getPfrOrgIds runs whichever select text is passed in. Every query must
        /// return the row id as column 0 and the source value as column 1.
        /// </summary>
        private void CopyOrgId(IDbConnection dbConnection, IDbConnection writeConnection, string selectCommandText, string table, string columnName, Func<string, object> convertValue)
        {
            using(var writeTransaction = writeConnection.BeginTransaction())
            using(var readTransaction = dbConnection.BeginTransaction())
            using(var getPfrOrgIds = DbCommandHelper.CreateCommand(selectCommandText, readTransaction, DbService))
            using(var reader = getPfrOrgIds.ExecuteReader())
            {
                while(reader.Read())
                {
                    // The direct cast requires column 0 to be a uniqueidentifier; any other type
                    // throws InvalidCastException.
                    var id = (Guid)reader.GetValue(0);
                    var orgId = convertValue(reader.GetValue(1).ToString());
                    Update(writeTransaction, table, columnName, id, orgId);
                }
                writeTransaction.Commit();
            }
        }

        private void Update(IDbTransaction writeTransaction, string table, string columnName, Guid value, object orgId)
        {
            // Table and column names are inserted into the SQL text with string.Format, so only
            // the fixed names passed from DoDbExecute reach it. For example, "providers" and
            // "code" give "update providers set code=@orgId where id=@id".
            using(var updateCommand = DbCommandHelper.CreateCommand(string.Format(update, table, columnName), writeTransaction, DbService))
            {
                updateCommand.Parameters.Add(DbCommandHelper.CreateParameterWithValue(paramId, SqlDbType.UniqueIdentifier, value, DbService));
                // The parameter type follows the converted value: a Guid from the PFR pass is sent
                // as UniqueIdentifier, and every string is sent as NVarChar.
                updateCommand.Parameters.Add(DbCommandHelper.CreateParameterWithValue(paramOrgId, orgId is Guid ? SqlDbType.UniqueIdentifier : SqlDbType.NVarChar, orgId, DbService));
                updateCommand.ExecuteNonQuery();
            }
        }

        private const string getProvidersCodes =
        @"select s.id, s.subjectId
from providers p 
	join subjects s on p.id = s.id";

        private const string getPfrOrgsIds =
        @"select s.id, s.subjectId
from pfrorganizations o
	join subjects s on o.id = s.id";

        /// <summary>
        /// Excludes organizations that also exist in pfrorganizations, so the first pass's guid
        /// values are not overwritten by this string pass.
        /// </summary>
        private const string getFnsOrgIds =
        @"select s.id, s.subjectId
from organizations o
	join subjects s on o.id = s.id
where not exists(select po.Id from pfrorganizations po where po.id=o.id)";

        private const string update = "update {0} set {1}=@orgId where id=@id";

        private const string paramOrgId = "orgId";
        private const string paramId = "id";
    }
}
