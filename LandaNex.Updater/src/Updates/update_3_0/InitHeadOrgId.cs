/*
 * Sets accounts.HeadOrgId for each account whose accountId column names a subject that belongs to
 * an organization. All account rows are read into a dictionary first. Then, inside a read
 * transaction on dbConnection, each subject id is resolved to an organization id. Matches are
 * written through a transaction on a second connection, committed once after the loop, so either
 * every account update persists or none does. Accounts whose subject has no organization are left
 * unchanged.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlServerCe;

using TelnoVik.GARLENOR.LandaNex.Tools.DbService;

namespace TelnoVik.GARLENOR.LandaNex.Updater.Updates.update_3_0
{
    public class InitHeadOrgId : DbUpdate
    {
        public InitHeadOrgId(IDbService dbService)
            : base(dbService, new Version(2, 7, 0), new Version(3, 0))
        {
        }

        protected override void DoDbExecute(IDbConnection dbConnection)
        {
            dbConnection.Open();
            try
            {
                // Loading the accounts fully before the loop means the reader is closed before the
                // per-account lookup commands run on the same connection.
                var accountsHeads = GetAccountsHeads(dbConnection);

                using(var localReadConnection = DbService.CreateConnection())
                {
                    localReadConnection.Open();
                    using(var writeTransaction = localReadConnection.BeginTransaction())
                    using(var readTransaction = dbConnection.BeginTransaction())
                    {
                        foreach(var pair in accountsHeads)
                        {
                            var accountId = pair.Key;
                            var headId = pair.Value;
                            // A null result means no organization joins to that subject, and the
                            // account is skipped.
                            var organizationId = FindOrgBySubjectId(readTransaction, headId);
                            if(organizationId.HasValue)
                                UpdateHeadOrgId(writeTransaction, accountId, organizationId.Value);
                        }
                        writeTransaction.Commit();
                    }
                    // Explicit close before disposal; the using block would also release the
                    // connection.
                    localReadConnection.Close();
                }
            }
            finally
            {
                dbConnection.Close();
            }
        }

        /// <summary>
        /// The transaction here is disposed without a commit; it only reads.
        /// </summary>
        private IDictionary<Guid, string> GetAccountsHeads(IDbConnection dbConnection)
        {
            using(var transaction = dbConnection.BeginTransaction())
            {
                IDictionary<Guid, string> result = new Dictionary<Guid, string>();
                using(var getAccounts = DbCommandHelper.CreateCommand(selectAccounts, transaction, DbService))
                using(var reader = getAccounts.ExecuteReader())
                    while(reader.Read())
                    {
                        // The direct cast requires accounts.id to be a uniqueidentifier.
                        var accountId = (Guid)reader.GetValue(0);
                        var headId = reader.GetValue(1).ToString();
                        // A null accountId becomes an empty string through DBNull.ToString and is
                        // skipped along with empty values, so only accounts with a subject id
                        // reach the lookup.
                        if(!string.IsNullOrEmpty(headId))
                            result[accountId] = headId;
                    }
                return result;
            }
        }

        /// <summary>
        /// ExecuteScalar returns the first column of the first row, or null when nothing matches,
        /// and "as Guid?" turns null into an empty Guid?. When several organizations share the
        /// subject id, only the first row returned is used.
        /// </summary>
        private Guid? FindOrgBySubjectId(IDbTransaction transaction, string subjectId)
        {
            using(var findOrgId = DbCommandHelper.CreateCommand(findOrgBySubjectId, transaction, DbService))
            {
                findOrgId.Parameters.Add(DbCommandHelper.CreateParameterWithValue(paramSubjectId, SqlDbType.NVarChar, subjectId, DbService));
                return findOrgId.ExecuteScalar() as Guid?;
            }
        }

        private void UpdateHeadOrgId(IDbTransaction writeTransaction, Guid accountId, Guid headOrgId)
        {
            using(var updateAccountCommand = DbCommandHelper.CreateCommand(updateAccount, writeTransaction, DbService))
            {
                updateAccountCommand.Parameters.Add(DbCommandHelper.CreateParameterWithValue(paramId, SqlDbType.UniqueIdentifier, accountId, DbService));
                updateAccountCommand.Parameters.Add(DbCommandHelper.CreateParameterWithValue(paramHeadOrgId,
                                                                                             SqlDbType.UniqueIdentifier,
                                                                                             headOrgId, DbService));
                updateAccountCommand.ExecuteNonQuery();
            }
        }

        private const string selectAccounts =
            "select id, accountId from accounts";

        /// <summary>
        /// Joins organizations to subjects on the shared id and matches on the subject's SubjectId
        /// text.
        /// </summary>
        private const string findOrgBySubjectId =
        @"select o.id from organizations o
join subjects s on o.Id = s.id
where s.SubjectId = @subjectId";

        /// <summary>
        /// The Id placeholder is matched with the parameter named by paramId ("id").
        /// </summary>
        private const string updateAccount =
            "update accounts set HeadOrgId=@headOrgId where Id=@Id";

        private const string paramId = "id";
        private const string paramSubjectId = "subjectId";
        private const string paramHeadOrgId = "headOrgId";
    }
}
