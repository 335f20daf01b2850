/*
 * Supplies the report-specific rules for a generic package-log filter: which transaction names are
 * known, which one starts a chain, which parent each later transaction hangs under, and, through
 * the nested existence checker, whether a document circulation already holds a given transaction.
 * FilterDCGrpoupPackageInfoList first collapses three pairs of duplicate-meaning transactions and
 * only then passes the shortened list to the base filter. The existence checker answers from a
 * descriptor's status or notification flag, so the filter and the checker must agree on the same
 * set of transaction names.
 */
using System;
using System.Collections.Generic;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Infos;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NH;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.FnsGpr;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.RequestLog;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns.FnsGpr
{
    public class FnsGprReportLogPackagesFiltrator : LogPackagesFiltrator<FnsGprPackageInfo>
    {
        [RoboContainer.Infection.ContainerConstructor]
        public FnsGprReportLogPackagesFiltrator(TransactionsExistence<FnsGprReportDCDescriptor> transactionsExistence)
            : base(transactionsExistence)
        {
        }

        /// <summary>
        /// Builds its own FnsGprTransactionExistence from a descriptor-loading delegate instead of
        /// taking one from the container, so the same filtering rules can be used with any source
        /// of descriptors.
        /// </summary>
        public FnsGprReportLogPackagesFiltrator([NotNull] Func<INHibernateService, IList<PackageInfoDCGroup>, List<FnsGprReportDCDescriptor>> getDCDescriptors, IBadTransactionSelector badTransactionSelector)
            : base(new FnsGprTransactionExistence(badTransactionSelector, getDCDescriptors))
        {
        }

        /// <summary>
        /// Pairing runs before the base filter so that filter never sees the dropped entries.
        /// Example: for [report, reportReceipt, savedReportReceipt], the first call removes
        /// savedReportReceipt and flags reportReceipt. The three pairs share no names, so their
        /// order among themselves does not change the result.
        /// </summary>
        protected override List<FnsGprPackageInfo> FilterDCGrpoupPackageInfoList(List<FnsGprPackageInfo> packageInfoList)
        {
            RemoveUselessPackageInfo(packageInfoList, "reportReceipt", "savedReportReceipt");
            RemoveUselessPackageInfo(packageInfoList, "protocolReceipt", "protocol");
            RemoveUselessPackageInfo(packageInfoList, "savedNotification", "notification");
            return base.FilterDCGrpoupPackageInfoList(packageInfoList);
        }

        protected override bool IsUnknownTransaction(string transactionName)
        {
            // The comparison is exact and case-sensitive, so any name missing from the constants
            // list, or spelled with different case, counts as unknown.
            return !Array.Exists(FnsGprReportConstants.TransactionTypes.GetAll(), name => name == transactionName);
        }

        protected override bool IsInitialTransaction(string transactionName)
        {
            return transactionName == "report";
        }

        /// <summary>
        /// Each later transaction maps to exactly one parent, and every chain ends at "report".
        /// "report" itself has no case here and throws, which matches IsInitialTransaction treating
        /// it as the root.
        /// </summary>
        protected override string GetParentTransaction(string transactionType)
        {
            switch(transactionType)
            {
            case "confirmation":
                return "report";
            case "confirmationReceipt":
                return "confirmation";
            case "reportReceipt":
                return "report";
            case "savedReportReceipt":
                return "reportReceipt";
            case "protocol":
                return "report";
            case "protocolReceipt":
                return "protocol";
            case "notification":
                return "report";
            case "savedNotification":
                return "notification";
            default:
                throw new ArgumentException("Для транзакции " + transactionType + " не удалось найти предшествующую транзакцию");
            }
        }

        /// <summary>
        /// Acts only when both names are present; if either is missing the list is left unchanged.
        /// Find returns only the first match, so if a name appears more than once, only its first
        /// entry is removed. The surviving entry is flagged HasPairTransaction so the pairing stays
        /// visible after the removal.
        /// </summary>
        private static void RemoveUselessPackageInfo(List<FnsGprPackageInfo> packageInfoList, string preferableTransaction, string transaction)
        {
            var transactionInfo = packageInfoList.Find(info => info.TransactionName == transaction);
            var preferablePackageInfo = packageInfoList.Find(info => info.TransactionName == preferableTransaction);
            if (transactionInfo != null && preferablePackageInfo != null)
            {
                packageInfoList.Remove(transactionInfo);
                preferablePackageInfo.HasPairTransaction = true;
            }
        }

        public class FnsGprTransactionExistence : TransactionsExistence<FnsGprReportDCDescriptor>
        {
            [RoboContainer.Infection.ContainerConstructor]
            public FnsGprTransactionExistence(IBadTransactionSelector badTransactionSelector, IFnsGprDCDescriptorFactory dcDescriptorsFactory)
                : base(badTransactionSelector, dcDescriptorsFactory.Create)
            {
            }

            public FnsGprTransactionExistence(IBadTransactionSelector badTransactionSelector, Func<INHibernateService, IList<PackageInfoDCGroup>, List<FnsGprReportDCDescriptor>> getDCDescriptors)
                : base(badTransactionSelector, getDCDescriptors)
            {
            }

            /// <summary>
            /// A null descriptor and any unlisted name both yield false. Every threshold is a &gt;=
            /// comparison on Fns534ReportDCStatus, so the results depend on the declared order of
            /// that enum's values. Notifications ignore status entirely and rely on
            /// HasNotificationDocument.
            /// </summary>
            protected override bool ContainsTransaction(FnsGprReportDCDescriptor dcDescriptor, string transactionName)
            {
                if(dcDescriptor == null) return false;
                var status = dcDescriptor.Status;
                switch(transactionName)
                {
                case "report":
                case "confirmation":
                case "confirmationReceipt":
                    return status >= Fns534ReportDCStatus.Sent;
                case "reportReceipt":
                case "savedReportReceipt":
                    return status >= Fns534ReportDCStatus.Accepted;
                case "protocol":
                case "protocolReceipt":
                    return status >= Fns534ReportDCStatus.Processed;
                case "notification":
                case "savedNotification":
                    return dcDescriptor.HasNotificationDocument;
                default:
                    return false;
                }
            }
        }
    }
}
