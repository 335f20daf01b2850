/*
 * Stores and queries records of failed package transactions, each grouped under a parent BadDCInfo
 * obtained from the bad DC info manager. UpdateOrCreate finds the BadTransactionInfo for a package
 * by PackageId or creates one, and applies the exception to it. It then saves the record with
 * BadTransactionParam rows taken from the exception, and saves and re-sorts the parent.
 * Remove(PackageInfo) undoes this and deletes the parent once it has no transactions left. Count
 * and GetBadDCInfoUniqueIds only read: the first uses the query builder with a join, the second
 * raw SQL.
 */
using System;
using System.Linq;

using NHibernate;
using NHibernate.Loader.Custom;
using NHibernate.Type;

using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Infos;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NH;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NHibernateTools;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Manager
{
    public class BadTransactionInfoManager : IBadTransactionInfoManager
    {
        /// <summary>
        /// All three dependencies are required and are checked at construction.
        /// </summary>
        public BadTransactionInfoManager([NotNull] INHibernateService hibernateService, [NotNull] IQueryManager queryManager, [NotNull] IBadDCInfoManager badDCInfoManager)
        {
            this.hibernateService = hibernateService ?? throw new ArgumentNullException("hibernateService");
            this.queryManager = queryManager ?? throw new ArgumentNullException("queryManager");
            this.badDCInfoManager = badDCInfoManager ?? throw new ArgumentNullException("badDCInfoManager");
        }

        /// <summary>
        /// Counts transaction rows whose parent BadDCInfo carries the given packageInfoTypeMark.
        /// </summary>
        public long Count(PackageInfoTypeMark packageInfoTypeMark)
        {
            if (packageInfoTypeMark == null)
            {
                throw new ArgumentNullException("packageInfoTypeMark");
            }
            var fromClause = new FromClause(badTransactionsTableType);
            // The join links each transaction's BadDCInfo.Id to the parent's Id, so the filter on
            // the parent's mark can apply to transactions.
            fromClause.AddJoinedTable(badDCsIdField, badTransactionsBadDCInfoIdField);
            var countQuery = new SelectFieldsQuery(fromClause, badTransactionsIdField);
            var where = DbExpression.FieldExpression(badDCsPackageInfoTypeMarkField, SqlOperator.Equal, packageInfoTypeMark.Mark);
            return queryManager.SelectCount(countQuery, where, false);
        }

        public void SaveOrUpdate(BadTransactionInfo badTransactionInfo)
        {
            if (badTransactionInfo == null)
            {
                throw new ArgumentNullException("badTransactionInfo");
            }
            hibernateService.SaveOrUpdate(badTransactionInfo);
        }

        public void Remove(BadTransactionInfo badTransactionInfo)
        {
            if (badTransactionInfo == null)
            {
                throw new ArgumentNullException("badTransactionInfo");
            }
            hibernateService.Remove(badTransactionInfo);
        }

        /// <summary>
        /// Returns each BadDCInfo id that has at least one transaction whose ExceptionType is not
        /// among the given types; DISTINCT lists each id once. Types match by short Name only, so
        /// two exception types with the same name in different namespaces are treated alike.
        /// </summary>
        public Guid[] GetBadDCInfoUniqueIds(params Type[] exceptionTypesToExclude)
        {
            if (exceptionTypesToExclude == null)
            {
                throw new ArgumentNullException("exceptionTypesToExclude");
            }
            // For example, typeof(TimeoutException) and typeof(IOException) become
            // 'TimeoutException','IOException'.
            var commaSeparatedTypes = string.Join(",", exceptionTypesToExclude.Select(x => "'" + x.Name + "'"));
            var query = "SELECT DISTINCT BadDCInfoId FROM BadTransactionInfos WHERE ExceptionType NOT IN (" + commaSeparatedTypes + ")";
            var scalarReturns = new[] {new ScalarReturn(NHibernateUtil.Guid, "BadDCInfoId")};
            var result = hibernateService.ExecuteSqlQuery(query, scalarReturns);

            // Each result element is cast to Guid, matching the Guid scalar declared for the
            // BadDCInfoId column.
            var guids = new Guid[result.Count];
            for (var i = 0; i < guids.Length; i++)
            {
                guids[i] = (Guid)result[i];
            }
            return guids;
        }

        /// <summary>
        /// GetOrCreate makes sure a parent exists, so this overload always records the failure.
        /// </summary>
        public void UpdateOrCreate(IAccount account, PackageInfo packageInfo, Exception exception)
        {
            if (account == null)
            {
                throw new ArgumentNullException("account");
            }
            if (packageInfo == null)
            {
                throw new ArgumentNullException("packageInfo");
            }
            var badDCInfo = badDCInfoManager.GetOrCreate(account, packageInfo);
            UpdateOrCreate(badDCInfo, packageInfo, exception);
        }

        /// <summary>
        /// Records the failure only when a BadDCInfo already exists for the package; otherwise it
        /// does nothing.
        /// </summary>
        public void UpdateOrCreate(PackageInfo packageInfo, Exception exception)
        {
            if (packageInfo == null)
            {
                throw new ArgumentNullException("packageInfo");
            }
            var badDCInfo = badDCInfoManager.Find(packageInfo);
            if (badDCInfo != null)
            {
                UpdateOrCreate(badDCInfo, packageInfo, exception);
            }
        }

        /// <summary>
        /// Does nothing when no transaction matches the package's PackageId.
        /// </summary>
        public void Remove(PackageInfo packageInfo)
        {
            if (packageInfo == null)
            {
                throw new ArgumentNullException("packageInfo");
            }
            var badTransaction = Find(packageInfo);
            if (badTransaction == null)
            {
                return;
            }
            var badDCInfo = badTransaction.BadDCInfo;
            // The transaction is taken out of the parent's collection before its row is deleted,
            // so the count check below sees the removal.
            badDCInfo.RemoveBadTransactionInfo(badTransaction);
            hibernateService.Remove(badTransaction);
            badDCInfo.Sort();
            if (badDCInfo.BadTransactionInfos.Count == 0)
            {
                hibernateService.Remove(badDCInfo);
            }
        }

        /// <summary>
        /// Field descriptors used by Count and Find, each pairing a mapped type with a property
        /// path for the query builder.
        /// </summary>
        private static readonly Type badTransactionsTableType = typeof(BadTransactionInfo);
        private static readonly Field badTransactionsIdField = new Field(badTransactionsTableType, "id", typeof(Guid));
        private static readonly Field badTransactionsPackageIdField = new Field(badTransactionsTableType, "PackageId", typeof(Guid));
        private static readonly Field badTransactionsBadDCInfoIdField = new Field(badTransactionsTableType, "BadDCInfo.Id", typeof(Guid));

        private static readonly Type badDCsTableType = typeof(BadDCInfo);
        private static readonly Field badDCsIdField = new Field(badDCsTableType, "Id", typeof(Guid));
        private static readonly Field badDCsPackageInfoTypeMarkField = new Field(badDCsTableType, "packageInfoTypeMark");

        /// <summary>
        /// Update(exception) runs on both found and new records, and exception may be null. The
        /// transaction is saved before its parameters are created, so each BadTransactionParam
        /// refers to a saved record.
        /// </summary>
        private void UpdateOrCreate(BadDCInfo badDCInfo, PackageInfo packageInfo, Exception exception)
        {
            var transactionInfo = Find(packageInfo) ?? packageInfo.CreateBadTransaction(badDCInfo, exception);
            transactionInfo.Update(exception);
            hibernateService.Save(transactionInfo);
            if (exception != null)
            {
                AddParameters(transactionInfo, exception);
            }
            hibernateService.Save(badDCInfo);
            // The parent is re-sorted after each change, as in Remove.
            badDCInfo.Sort();
        }

        /// <summary>
        /// Returns the first transaction with this PackageId, or null when there is none.
        /// </summary>
        private BadTransactionInfo Find(PackageInfo packageInfo)
        {
            var queryObject = new SelectObjectListQuery(badTransactionsTableType);
            queryObject.WhereExpression = DbExpression.FieldExpression(badTransactionsPackageIdField, SqlOperator.Equal, packageInfo.PackageId);
            return queryManager.FirstOrDefault<BadTransactionInfo>(queryObject);
        }

        /// <summary>
        /// Adds recipient, account and organization parameters; a kind the exception does not carry
        /// adds no rows.
        /// </summary>
        private void AddParameters(IBadTransactionInfo transactionInfo, [NotNull] Exception exception)
        {
            AddParam(transactionInfo, exception, ExceptionParamSerializationInfos.Recipients);
            AddParam(transactionInfo, exception, ExceptionParamSerializationInfos.Account);
            AddParam(transactionInfo, exception, ExceptionParamSerializationInfos.Organization);
        }

        /// <summary>
        /// A null result from GetValues adds nothing; otherwise one row is saved per value. For
        /// example, two recipients give two rows that share one ParamName.
        /// </summary>
        private void AddParam<T>(IBadTransactionInfo transactionInfo, Exception exception, ExceptionParamSerializationInfo<T> exceptionParamSerializationInfo)
        {
            var value = exceptionParamSerializationInfo.GetValues(exception);
            if (value == null)
            {
                return;
            }
            value.ForEach(value2 =>
                {
                    AddParam(transactionInfo, exceptionParamSerializationInfo.ParamName, value2);
                });
        }

        private void AddParam(IBadTransactionInfo transactionInfo, string parameter, string value)
        {
            var badTransactionParam = new BadTransactionParam(transactionInfo, parameter, value);
            hibernateService.Save(badTransactionParam);
        }

        private readonly INHibernateService hibernateService;
        private readonly IQueryManager queryManager;
        private readonly IBadDCInfoManager badDCInfoManager;
    }
}
