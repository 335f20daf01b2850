/*
 * Base for filters that choose which request-log packages to load, one document circulation group
 * at a time. Filter first calls Init on the shared ITransactionsExistence so it knows what is
 * already stored. It then walks every group, keeping packages that are TPackageInfo, pass
 * OuterFilter and fit the transaction chain. Only groups that kept at least one package are
 * returned. Subclasses define that chain: which transaction starts a circulation, which ones are
 * parents of others, and which names are unknown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Infos;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NH;
using TelnoVik.GARLENOR.LandaNex.Core.Tool;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.RequestLog
{
    public abstract class LogPackagesFiltrator<TPackageInfo> : ILogPackagesFiltrator
        where TPackageInfo : PackageInfo
    {
        protected LogPackagesFiltrator([NotNull] ITransactionsExistence transactionsExistence)
        {
            this.transactionsExistence = transactionsExistence;
        }

        //Выкинуть уже загруженные и пришедшие не вовремя
        public virtual List<PackageInfoDCGroup> Filter(INHibernateService hibernateService, IAccount account, IList<PackageInfoDCGroup> packageInfoDCGroups)
        {
            var performance = Performance.Logger("LogPackagesFiltrator");
            using (performance.Logger("Descriptors loading").Measure())
                transactionsExistence.Init(hibernateService, account, packageInfoDCGroups);
            var resultPackageInfos = new List<PackageInfoDCGroup>();
            using (performance.Logger("Packages filtering").Measure())
            {
                foreach (var packageInfoDCGroup in packageInfoDCGroups)
                {
                    var dcId = packageInfoDCGroup.DCId;
                    var filteredPackageInfos = new List<TPackageInfo>();
                    foreach (var packageInfo in packageInfoDCGroup.PackageInfos)
                    {
                        var packageInfoTyped = packageInfo as TPackageInfo;
                        if (packageInfoTyped == null || !OuterFilter(packageInfoTyped))
                            continue;
                        // List.Contains compares by Equals, so a package equal to one already
                        // accepted in this group is kept only once.
                        if (filteredPackageInfos.Contains(packageInfoTyped))
                            continue;
                        // Acceptance depends on packages accepted earlier in the same group, so
                        // the input order inside a group matters.
                        if (IsAttachable(packageInfoTyped, filteredPackageInfos))
                        {
                            filteredPackageInfos.Add(packageInfoTyped);
                        }
                    }
                    // Groups where nothing survived are left out, so the result can be shorter
                    // than the input, and is empty for empty input.
                    if (filteredPackageInfos.Count > 0)
                    {
                        var filteredDcGroupPackageInfoList = FilterDCGrpoupPackageInfoList(filteredPackageInfos);
                        resultPackageInfos.Add(new PackageInfoDCGroup(dcId, filteredDcGroupPackageInfoList.Cast<PackageInfo>().ToArray()));
                    }
                }
            }
            Performance.Log("LogPackagesFiltrator filtered out {0} of {1} package groups", resultPackageInfos.Count, packageInfoDCGroups.Count);
            return resultPackageInfos;
        }

        protected virtual List<TPackageInfo> FilterDCGrpoupPackageInfoList(List<TPackageInfo> packageInfoList)
        {
            return packageInfoList;
        }

        protected virtual bool IsUnknownTransaction(string transactionName)
        {
            return false;
        }

        protected abstract bool IsInitialTransaction(string transactionName);

        protected bool IsInitialPackage(PackageInfo packageInfo)
        {
            return IsInitialTransaction(packageInfo.TransactionName);
        }

        protected abstract string GetParentTransaction(string transactionType);

        protected virtual string[] GetParentTransactions(string transactionType)
        {
            return new[] {GetParentTransaction(transactionType)};
        }

        protected virtual bool OuterFilter(TPackageInfo packageInfo)
        {
            return true;
        }

        /// <summary>
        /// Checks run in a fixed order. Unknown names and packages already stored are rejected
        /// first, and an initial transaction is then accepted outright. Otherwise some parent
        /// transaction must either have been accepted earlier in this group or be valid in storage
        /// for the package's circulation. For example, a group holding a report and then its
        /// protocol accepts both. With the protocol first, the protocol is accepted only if the
        /// report is already valid in storage.
        /// </summary>
        private bool IsAttachable(TPackageInfo packageInfo, IEnumerable<TPackageInfo> filteredPackageInfos)
        {
            var transactionName = packageInfo.TransactionName;
            if (IsUnknownTransaction(transactionName))
                return false;
            if (transactionsExistence.Contains(packageInfo))
                return false;
            if (IsInitialTransaction(transactionName))
                return true;
            return GetParentTransactions(transactionName).Any(parentTransaction => HasPackageInfo(parentTransaction, filteredPackageInfos) || transactionsExistence.ContainsValid(packageInfo.DCId, parentTransaction));
        }

        private static bool HasPackageInfo(string transactionName, IEnumerable<TPackageInfo> filteredPackageInfos)
        {
            return filteredPackageInfos.FirstOrDefault(info => info.TransactionName == transactionName) != null;
        }

        [NotNull] private readonly ITransactionsExistence transactionsExistence;
    }
}
