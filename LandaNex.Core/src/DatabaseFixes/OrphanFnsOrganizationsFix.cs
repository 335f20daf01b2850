/*
 * Reattaches DCs whose OrganizationId no longer matches any Organizations row, for DCs that hold a
 * Report document. A read transaction collects each such DC with the INN and KPP of its document.
 * It then looks up organizations by that pair, leaving out ids also present in PFROrganizations,
 * and keeps only DCs with exactly one match. A second transaction applies the new ids and commits
 * once. Any exception is logged and swallowed, so Execute returns normally either way.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.DatabaseFixes
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;

    using TelnoVik.GARLENOR.LandaNex.Tools;
    using TelnoVik.GARLENOR.LandaNex.Tools.DbService;

    public class OrphanFnsOrganizationsFix : DatabaseFixBase
    {
        /// <summary>
        /// The left join gives a null org.Id when the DC's OrganizationId has no matching
        /// organization; one row comes back per Report document, so a DC with two such documents
        /// appears twice.
        /// </summary>
        private const string selectProblemDcs = @"
SELECT dc.id as DCId, doc.Fns_Inn as inn, doc.Fns_kpp as kpp
FROM
	Documents doc
	inner join DCs dc on dc.id = doc.dcid
	left join Organizations org on org.id = dc.OrganizationId
WHERE 
	org.Id is null and
	doc.DocumentType = 'Report'
";

        /// <summary>
        /// Organizations that also have a PFROrganizations row with the same id are excluded, so
        /// only the remaining organizations can be chosen.
        /// </summary>
        private const string selectOrganizationByInnKpp = @"
SELECT org.id 
FROM Organizations org
LEFT JOIN PFROrganizations pfrOrg on org.Id = pfrOrg.id
WHERE
	pfrOrg.id is null and
	Inn = @inn and Kpp = @kpp
";

        private const string updateDcOrganization = @"
UPDATE DCs
SET OrganizationId = @orgId
WHERE id = @dcid
";

        public OrphanFnsOrganizationsFix(IDbService dbService)
            : base(dbService)
        {
        }

        public override void Execute()
        {
            log.Info("Запуск исправления 'OrphanFnsOrganizationsFix'");
            ExecuteInternal();
            log.Info("Исправление 'OrphanFnsOrganizationsFix' выполнено");
        }

        private void ExecuteInternal()
        {
            using (var connection = DbService.CreateConnection())
            {
                connection.Open();
                try
                {
                    Dictionary<Guid, LandaNexTuple<Guid, InnKpp>> dcIdOrgId;

                    // This transaction is only read from and is disposed without a commit; the
                    // early returns leave through finally, which closes the connection.
                    using (var selectTransaction = connection.BeginTransaction())
                    {
                        var problemDcs = GetProblemDcs(selectTransaction);
                        if (problemDcs.Count == 0)
                            return;

                        dcIdOrgId = GetDcsWithNewOrgIds(selectTransaction, problemDcs);
                        if (dcIdOrgId.Count == 0)
                            return;
                    }
                    
                    // The update transaction starts only after the read transaction is disposed;
                    // if any UPDATE throws, Commit is skipped and no DC is changed by this run.
                    using (var updateTransaction = connection.BeginTransaction())
                    {
                        UpdateOrgIds(updateTransaction, dcIdOrgId);
                        updateTransaction.Commit();
                    }
                    return;
                }
                catch (Exception exception)
                {
                    // Failures are only logged. This includes a DC id returned twice by the read
                    // query, which makes Dictionary.Add throw and stops the fix before any update.
                    log.Error(exception);
                    return;
                }
                finally
                {
                    // Runs on every exit path, including the early returns inside the using
                    // blocks.
                    if (connection.State != ConnectionState.Closed)
                        connection.Close();
                }
            }
        }

        /// <summary>
        /// Rows with a null INN are skipped; a null KPP is kept and passed unchanged to the
        /// organization lookup.
        /// </summary>
        private Dictionary<Guid, InnKpp> GetProblemDcs(IDbTransaction transaction)
        {
            var problemDcs = new Dictionary<Guid, InnKpp>();

            using (var selectProblemDcCommand = DbCommandHelper.CreateCommand(selectProblemDcs, transaction, DbService))
            {
                using (var dataReader = selectProblemDcCommand.ExecuteReader())
                {
                    while (dataReader.Read())
                    {
                        var id = dataReader.GetGuid(0);
                        var inn = dataReader.IsDBNull(1) ? null : dataReader.GetString(1);
                        var kpp = dataReader.IsDBNull(2) ? null : dataReader.GetString(2);
                        if (inn != null)
                            problemDcs.Add(id, new InnKpp(inn, kpp));
                    }
                }
                log.InfoFormat("Найдено {0} документооборотов с удаленными организациями", problemDcs.Count);
            }
            return problemDcs;
        }

        /// <summary>
        /// Runs one lookup per DC inside the read transaction. Example: a DC whose INN and KPP
        /// match two organizations is logged and left out, as is one with no match, so only
        /// unambiguous DCs are updated.
        /// </summary>
        private Dictionary<Guid, LandaNexTuple<Guid, InnKpp>> GetDcsWithNewOrgIds(IDbTransaction transaction, Dictionary<Guid, InnKpp> dcs)
        {
            var dcOrgIds = new Dictionary<Guid, LandaNexTuple<Guid, InnKpp>>();
            foreach (var dc in dcs)
            {
                var organizationIds = new List<Guid>();
                using (var selectOrganizationByInnKppCommand = CreateSelectOrganizationCommand(transaction, dc.Value))
                using (var dataReader = selectOrganizationByInnKppCommand.ExecuteReader())
                {
                    while (dataReader.Read())
                    {
                        organizationIds.Add(dataReader.GetGuid(0));
                    }
                }
                if (organizationIds.Count == 0)
                {
                    log.InfoFormat("Для ДО-та '{0}' не найдено подходящих организаций", dc.Key);
                    continue;
                }
                if (organizationIds.Count > 1)
                {
                    log.InfoFormat("Для ДО-та '{0}' не удается однозначно выбрать организацию, найдено {1} подходящих организаций", dc.Key, organizationIds.Count);
                    continue;
                }
                // Item1 is the organization to assign; Item2 keeps the INN and KPP only for the
                // update log line.
                dcOrgIds.Add(dc.Key, new LandaNexTuple<Guid, InnKpp>(organizationIds.First(), dc.Value));
            }
            return dcOrgIds;
        }

        /// <summary>
        /// Issues one UPDATE per DC; the closing total is the number of dictionary entries, not the
        /// row count reported by the database.
        /// </summary>
        private void UpdateOrgIds(IDbTransaction transaction, Dictionary<Guid, LandaNexTuple<Guid, InnKpp>> dcOrgIds)
        {
            foreach (var dcOrgId in dcOrgIds)
            {
                using (var updateDcCommand = CreateUpdateDcCommand(transaction, dcOrgId.Key, dcOrgId.Value.Item1))
                {
                    updateDcCommand.ExecuteNonQuery();
                    log.InfoFormat("   у ДО-та '{0}' обновлена организация: '{1}' (ИНН-КПП: {2})", dcOrgId.Key, dcOrgId.Value.Item1, dcOrgId.Value.Item2.ToShortString());
                }
            }
            log.InfoFormat("Всего обновлено {0} ДО-тов", dcOrgIds.Count);
        }

        private IDbCommand CreateSelectOrganizationCommand(IDbTransaction transaction, InnKpp innKpp)
        {
            var selectOrganizationByInnKppCommand = DbCommandHelper.CreateCommand(selectOrganizationByInnKpp, transaction, DbService);
            selectOrganizationByInnKppCommand.Parameters.Add(DbCommandHelper.CreateDataParameter("inn", SqlDbType.VarChar, DbService));
            selectOrganizationByInnKppCommand.Parameters.Add(DbCommandHelper.CreateDataParameter("kpp", SqlDbType.VarChar, DbService));
            DbCommandHelper.SetParamValue(selectOrganizationByInnKppCommand, "inn", innKpp.Inn, SqlDbType.VarChar);
            DbCommandHelper.SetParamValue(selectOrganizationByInnKppCommand, "kpp", innKpp.Kpp, SqlDbType.VarChar);
            return selectOrganizationByInnKppCommand;
        }

        private IDbCommand CreateUpdateDcCommand(IDbTransaction transaction, Guid dcId, Guid orgId)
        {
            var updateDcCommand = DbCommandHelper.CreateCommand(updateDcOrganization, transaction, DbService);
            updateDcCommand.Parameters.Add(DbCommandHelper.CreateDataParameter("dcid", SqlDbType.UniqueIdentifier, DbService));
            updateDcCommand.Parameters.Add(DbCommandHelper.CreateDataParameter("orgId", SqlDbType.UniqueIdentifier, DbService));
            DbCommandHelper.SetParamValue(updateDcCommand, "dcid", dcId, SqlDbType.UniqueIdentifier);
            DbCommandHelper.SetParamValue(updateDcCommand, "orgId", orgId, SqlDbType.UniqueIdentifier);
            return updateDcCommand;
        }
    }
}
