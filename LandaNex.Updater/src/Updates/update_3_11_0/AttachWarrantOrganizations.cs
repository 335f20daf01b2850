/*
 * Fills WarrantsDBCache.OrganizationId by matching each cached warrant to an organization with the
 * same AccountId, Inn and Kpp, leaving out organizations that also have a PfrOrganizations row.
 * DoDbExecute first counts all cached warrants and then reads every match into the
 * warrantOrganizations dictionary. Only after that reader is closed does it open a transaction and
 * run one prepared update per dictionary entry, so reading and writing never overlap on the single
 * connection. The run ends by logging the number of matched keys against the total count.
 * DoDbExecute opens the connection itself and closes it in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Data;
using TelnoVik.GARLENOR.LandaNex.Tools;
using TelnoVik.GARLENOR.LandaNex.Tools.DbService;

namespace TelnoVik.GARLENOR.LandaNex.Updater.Updates.update_3_11_0
{
    class AttachWarrantOrganizations : DbUpdate
    {
        /// <summary>
        /// The count feeds only the log message as the total.
        /// </summary>
        const string countWarrants = @"select count(*) from WarrantsDBCache";

        /// <summary>
        /// The inner join leaves warrants with no matching organization untouched. The left join
        /// combined with "p.id is null" drops organizations that appear in PfrOrganizations.
        /// </summary>
        const string selectWarrantOrganizations =
@"select w.AccountId, w.Inn, w.Kpp, o.id as OrgId
from WarrantsDBCache w
inner join Organizations o on o.AccountId=w.AccountId and o.Inn=w.Inn and o.Kpp=w.Kpp
left join PfrOrganizations p on p.Id=o.id
where p.id is null";

        const string paramOrganizationId = "organizationId";
        const string paramAccountId = "accountId";
        const string paramInn = "inn";
        const string paramKpp = "kpp";

        /// <summary>
        /// The SQL and CreateUpdateOrganizationCommand take their parameter names from the same
        /// constants, so the placeholders and the parameters stay in step.
        /// </summary>
        readonly string updateWarrantOrganization = string.Format(
@"update WarrantsDBCache set OrganizationId=@{0} where AccountId=@{1} and Inn=@{2} and Kpp=@{3}",
        paramOrganizationId, paramAccountId, paramInn, paramKpp);

        /// <summary>
        /// If the join returns two organizations for one key, the later row overwrites the earlier
        /// one, so each key gets exactly one update.
        /// </summary>
        readonly Dictionary<OrganizationKey, Guid> warrantOrganizations = new Dictionary<OrganizationKey,Guid>();

        public AttachWarrantOrganizations(IDbService dbService)
            : base(dbService, new Version(3, 9, 3), new Version(3, 11, 0))
        {
        }

        protected override void DoDbExecute(IDbConnection dbConnection)
        {
            dbConnection.Open();
            try
            {
                int total;
                using(var countCommand = DbCommandHelper.CreateCommand(countWarrants, dbConnection, DbService))
                {
                    total = (int) countCommand.ExecuteScalar();
                }
                // All rows are read and the reader is disposed before the transaction below
                // starts.
                using(var selectCommand = DbCommandHelper.CreateCommand(selectWarrantOrganizations, dbConnection, DbService))
                using(var reader = selectCommand.ExecuteReader())
                {
                    while(reader.Read())
                    {
                        var key = new OrganizationKey(reader.GetGuid(0), reader.GetString(1), reader.GetString(2));
                        var organizationId = reader.GetGuid(3);
                        warrantOrganizations[key] = organizationId;
                    }
                }

                using(var transaction = dbConnection.BeginTransaction())
                using(var updateCommand = CreateUpdateOrganizationCommand(transaction))
                {
                    // The same prepared command is reused and only its parameter values change.
                    // Each execution updates every cached row that shares the key.
                    foreach (var pair in warrantOrganizations)
                    {
                        DbCommandHelper.SetParamValue(updateCommand, paramOrganizationId, pair.Value, SqlDbType.UniqueIdentifier);
                        DbCommandHelper.SetParamValue(updateCommand, paramAccountId, pair.Key.AccountId, SqlDbType.UniqueIdentifier);
                        DbCommandHelper.SetParamValue(updateCommand, paramInn, pair.Key.Inn, SqlDbType.NVarChar);
                        DbCommandHelper.SetParamValue(updateCommand, paramKpp, pair.Key.Kpp, SqlDbType.NVarChar);
                        updateCommand.ExecuteNonQuery();
                    }
                    // A single commit covers all updates. If an exception occurs first, the
                    // transaction is disposed without a commit.
                    transaction.Commit();
                }

                // The first number counts distinct keys, not updated rows. For example, 10 cached
                // warrants with 3 matched keys log "3 of 10", even if those keys cover more than 3
                // rows.
                logger.Info(string.Format("\nСделана привязка к организациям для {0} WarrantsDBCache из {1}", warrantOrganizations.Count, total));
            }

            finally
            {
                dbConnection.Close();
            }
        }

        /// <summary>
        /// Builds the parameterized update, bound to the transaction, with empty parameters and
        /// prepares it. The loop in DoDbExecute sets the values before each execution.
        /// </summary>
        private IDbCommand CreateUpdateOrganizationCommand(IDbTransaction transaction)
        {
            var result = DbCommandHelper.CreateCommand(updateWarrantOrganization, transaction, DbService);
            result.Parameters.Add(DbCommandHelper.CreateDataParameter(paramOrganizationId, SqlDbType.UniqueIdentifier, DbService));
            result.Parameters.Add(DbCommandHelper.CreateDataParameter(paramAccountId, SqlDbType.UniqueIdentifier, DbService));
            result.Parameters.Add(DbCommandHelper.CreateDataParameter(paramInn, SqlDbType.NVarChar, DbService));
            result.Parameters.Add(DbCommandHelper.CreateDataParameter(paramKpp, SqlDbType.NVarChar, DbService));
            result.Prepare();
            return result;
        }

        /// <summary>
        /// Names the three tuple items that serve as the match key.
        /// </summary>
        class OrganizationKey : LandaNexTuple<Guid, string, string>
        {
            public OrganizationKey(Guid accountId, string inn, string kpp)
                : base(accountId, inn, kpp)
            {
            }

            internal Guid AccountId { get { return Item1; } }
            internal string Inn { get { return Item2; } }
            internal string Kpp { get { return Item3; } }
        }
    }
}
