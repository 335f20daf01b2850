/*
 * Gives the generic package-log filter its rules for this report flow. There are three known
 * transactions, "report" is the root, and the other two both hang directly under it. The nested
 * existence checker decides whether a circulation already holds a transaction by comparing the
 * descriptor's FssDCStatus against one threshold per transaction.
 */
using System;
using System.Linq;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fss;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Infos;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NH;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fss;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.RequestLog;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns.Fss
{
    public class FssLogPackagesFiltrator : LogPackagesFiltrator<FssPackageInfo>
    {
        [RoboContainer.Infection.ContainerConstructor]
        public FssLogPackagesFiltrator(TransactionsExistence<FssDCDescriptor> transactionsExistence)
            : base(transactionsExistence)
        {
        }

        protected override bool IsInitialTransaction(string transactionName)
        {
            return transactionName == "report";
        }

        /// <summary>
        /// Only the two non-root names are mapped. "report" and any other name throw, so this is
        /// valid only for transactions that are neither initial nor unknown.
        /// </summary>
        protected override string GetParentTransaction(string transactionType)
        {
            switch (transactionType)
            {
            case "reportDeliveryNotification":
                return "report";
            case "protocol":
                return "report";
            default:
                throw new ArgumentException("Для транзакции " + transactionType + " не удалось найти предшествующую транзакцию");
            }
        }

        protected override bool IsUnknownTransaction(string transactionName)
        {
            return !KnownTransactions.Contains(transactionName);
        }

        /// <summary>
        /// Matched exactly and case-sensitively. This set decides IsUnknownTransaction and covers
        /// the same names handled in GetParentTransaction and ContainsTransaction.
        /// </summary>
        private static readonly string[] KnownTransactions = new[] {"report", "reportDeliveryNotification", "protocol"};

        #region Nested type: FssTransactionsExistence

        /// <summary>
        /// Unlike the other existence checkers here, this one also takes the received-package
        /// manager and the packages-logging-start accessor and passes both to its base class.
        /// </summary>
        public class FssTransactionsExistence : TransactionsExistenceDetailed<FssDCDescriptor>
        {
            [RoboContainer.Infection.ContainerConstructor]
            public FssTransactionsExistence(IReceivedPackageManager receivedPackageManager,
                                            IReceivedPackagesLoggingStartAccessor packagesLoggingStartAccessor,
                                            IBadTransactionSelector badTransactionSelector,
                                            IFssDCDescriptorFactory dcDescriptorsFactory
                )
                : base(
                    receivedPackageManager,
                    packagesLoggingStartAccessor,
                    badTransactionSelector,
                    dcDescriptorsFactory.Create)
            {
            }

            /// <summary>
            /// A null descriptor or an unlisted name gives false. Each check is a &gt;= comparison,
            /// so a circulation whose status is at or past Processed reports all three transactions
            /// as present.
            /// </summary>
            protected override bool ContainsTransaction(FssDCDescriptor dcDescriptor, string transactionName)
            {
                if(dcDescriptor == null) return false;
                var status = dcDescriptor.Status;
                switch(transactionName)
                {
                case "report":
                    return status >= FssDCStatus.Sent;
                case "reportDeliveryNotification":
                    return status >= FssDCStatus.Delivered;
                case "protocol":
                    return status >= FssDCStatus.Processed;
                default:
                    return false;
                }
            }
        }

        #endregion Nested type: FssTransactionsExistence
    }
}
