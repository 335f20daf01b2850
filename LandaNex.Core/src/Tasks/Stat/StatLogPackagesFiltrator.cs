/*
 * Describes the Stat report transaction chain for the log filter and how its existence is read
 * from stored circulation descriptors. The report starts a circulation, and the report receipt and
 * every protocol variant hang off the report. Each protocol receipt hangs off any protocol of its
 * own generation. KnownTransactions limits the filter to these ten names. The nested
 * StatTransactionsExistence maps each name to a descriptor status threshold or a notification
 * flag.
 */
using System;
using System.Linq;
using JetBrains.Annotations;
using RoboContainer.Infection;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.StatReport;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Infos;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NH;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.RequestLog;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Stat
{
    public class StatLogPackagesFiltrator : LogPackagesFiltrator<StatPackageInfo>
    {
        [ContainerConstructor]
        public StatLogPackagesFiltrator([NotNull] TransactionsExistence<StatReportDCDescriptor> transactionsExistence)
            : base(transactionsExistence)
        {
        }

        protected override bool IsInitialTransaction(string transactionName)
        {
            // Only a report can start a chain, so it is accepted without any parent.
            return transactionName == "urn:transaction:statreport-report";
        }

        protected override bool IsUnknownTransaction(string transactionName)
        {
            // Any name outside KnownTransactions is rejected before its parents are looked up.
            return !KnownTransactions.Contains(transactionName);
        }

        /// <summary>
        /// Single-parent mapping used by the base GetParentTransactions. Given the order of checks
        /// in IsAttachable, the exception is reached only if a name is added to KnownTransactions
        /// with no case here or in GetParentTransactions.
        /// </summary>
        protected override string GetParentTransaction(string transactionType)
        {
            switch (transactionType)
            {
            case "urn:transaction:statreport-receipt-report-cu":
            case "urn:transaction:statreport-protocol-positive":
            case "urn:transaction:statreport-protocol-negative":
            case "urn:transaction:statreport-protocol-v2-positive":
            case "urn:transaction:statreport-protocol-v2-precise":
            case "urn:transaction:statreport-protocol-v2-negative":
            case "urn:transaction:statreport-protocol-v2-reject":
                return "urn:transaction:statreport-report";
            }
            throw new ArgumentException("Для транзакции " + transactionType + " не удалось найти предшествующую транзакцию");
        }

        /// <summary>
        /// A protocol receipt may follow any protocol of its generation, so it gets several
        /// candidate parents, and any one present is enough. For example, a protocol-v2-receipt
        /// whose circulation has only a protocol-v2-reject is accepted. One whose circulation has
        /// only a first-generation protocol-positive is not.
        /// </summary>
        protected override string[] GetParentTransactions(string transactionType)
        {
            switch (transactionType)
            {
            case "urn:transaction:statreport-protocol-receipt":
                return new[] {"urn:transaction:statreport-protocol-positive", "urn:transaction:statreport-protocol-negative"};
            case "urn:transaction:statreport-protocol-v2-receipt":
                return new[] {"urn:transaction:statreport-protocol-v2-positive", "urn:transaction:statreport-protocol-v2-precise", "urn:transaction:statreport-protocol-v2-negative", "urn:transaction:statreport-protocol-v2-reject"};
            default:
                return base.GetParentTransactions(transactionType);
            }
        }

        /// <summary>
        /// Holds exactly the names handled by IsInitialTransaction, GetParentTransaction and
        /// GetParentTransactions. A new transaction needs both an entry here and a parent mapping;
        /// without the entry it is ignored, and without a mapping it triggers the
        /// ArgumentException.
        /// </summary>
        private static readonly string[] KnownTransactions = new[]
            {
                    "urn:transaction:statreport-report",
                    "urn:transaction:statreport-receipt-report-cu",
                    "urn:transaction:statreport-protocol-positive",
                    "urn:transaction:statreport-protocol-negative",
                    "urn:transaction:statreport-protocol-receipt",
                    "urn:transaction:statreport-protocol-v2-positive",
                    "urn:transaction:statreport-protocol-v2-negative",
                    "urn:transaction:statreport-protocol-v2-precise",
                    "urn:transaction:statreport-protocol-v2-receipt",
                    "urn:transaction:statreport-protocol-v2-reject",
            };

        /// <summary>
        /// Reads transaction existence from stored StatReportDCDescriptor data, passing the
        /// injected factory's Create as the descriptor loader for the base class.
        /// </summary>
        public class StatTransactionsExistence : TransactionsExistenceDetailed<StatReportDCDescriptor>
        {
            [ContainerConstructor]
            public StatTransactionsExistence([NotNull] IReceivedPackageManager receivedPackageManager, [NotNull] IReceivedPackagesLoggingStartAccessor packagesLoggingStartAccessor, [NotNull] IBadTransactionSelector badTransactionSelector, [NotNull] IStatReportDCDescriptorFactory dcDescriptorsFactory)
                : base(receivedPackageManager, packagesLoggingStartAccessor, badTransactionSelector, dcDescriptorsFactory.Create)
            {
            }

            /// <summary>
            /// A missing descriptor or an unrecognised name counts as absent. The &gt;= checks rely
            /// on the numeric order of StatReportDCStatus, so any status at or above a stage's
            /// threshold counts that stage's transaction as present.
            /// </summary>
            protected override bool ContainsTransaction(StatReportDCDescriptor dcDescriptor, string transactionName)
            {
                if (dcDescriptor == null)
                    return false;
                var status = dcDescriptor.Status;
                switch (transactionName)
                {
                case "urn:transaction:statreport-report":
                    return status >= StatReportDCStatus.Sent;
                case "urn:transaction:statreport-receipt-report-cu":
                    return status >= StatReportDCStatus.Delivered;
                case "urn:transaction:statreport-protocol-positive":
                case "urn:transaction:statreport-protocol-negative":
                    return status >= StatReportDCStatus.ProtocolSuccess;
                // Receipts are read from notification flags, not from the status, so a high status
                // alone never makes a receipt present.
                case "urn:transaction:statreport-protocol-receipt":
                    return dcDescriptor.HasProtocolNotification;
                case "urn:transaction:statreport-protocol-v2-positive":
                case "urn:transaction:statreport-protocol-v2-negative":
                case "urn:transaction:statreport-protocol-v2-precise":
                case "urn:transaction:statreport-protocol-v2-reject":
                    return status >= StatReportDCStatus.ProtocolSuccess;
                case "urn:transaction:statreport-protocol-v2-receipt":
                    return dcDescriptor.HasProtocolV2Notification;
                }
                return false;
            }
        }
    }
}
