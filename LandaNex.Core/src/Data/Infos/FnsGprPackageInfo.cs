/*
 * Describes GnivcReport docflow packages by extending Fns705PackageInfo. It replaces the parent's
 * transaction order with the nine GnivcReport transaction types and supplies its own user text and
 * request job. The public constructor always starts with HasPairTransaction false.
 * PackageInfoFactory sets that property afterwards through an object initializer when it rebuilds
 * an instance from a bad-transaction record.
 */
using System.Collections.Generic;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.DocumentCirculationsDescription;
using TelnoVik.GARLENOR.DocumentCirculationsDescription.GnivcReport;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns.FnsGpr;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.Infos
{
    public class FnsGprPackageInfo : Fns705PackageInfo
    {
        public FnsGprPackageInfo(PackageInfoParams packageInfoParams)
            : this(packageInfoParams, false)
        {
        }

        /// <summary>
        /// This is the only place HasPairTransaction is set during construction, and the public
        /// constructor always chains here with false.
        /// </summary>
        private FnsGprPackageInfo(PackageInfoParams packageInfoParams, bool hasPairTransaction)
            : base(packageInfoParams, transactionOrderedList)
        {
            HasPairTransaction = hasPairTransaction;
        }

        /// <summary>
        /// The params come from a news-log event, so OrgId is null on instances created this way.
        /// </summary>
        public static FnsGprPackageInfo Create([NotNull] ResponseNewsLogDCEvent dcEvent)
        {
            return new FnsGprPackageInfo(PackageInfoParams.Create(dcEvent));
        }

        /// <summary>
        /// Labels come from FnsGprTransactionUserName, which maps the same nine type names listed
        /// below and returns a generic label for any other name.
        /// </summary>
        internal override string GetDocumentUserText()
        {
            return FnsGprTransactionUserName.GetDocumentUserText(TransactionName);
        }

        internal override Job CreateRequestJob(IAccount account, [CanBeNull] PackageMark packageMark)
        {
            return new RequestGprPackageJob(this, packageMark, account);
        }

        /// <summary>
        /// Given to the Fns705PackageInfo constructor in place of the parent's own list. It holds
        /// the Name of each GnivcReport transaction type.
        /// </summary>
        private static readonly List<string> transactionOrderedList =
            new List<string>
                {
                    DCTypes.GnivcReport.TransactionTypes.Report.Name,
                    DCTypes.GnivcReport.TransactionTypes.Confirmation.Name,
                    DCTypes.GnivcReport.TransactionTypes.ConfirmationReceipt.Name,
                    DCTypes.GnivcReport.TransactionTypes.ReportReceipt.Name,
                    DCTypes.GnivcReport.TransactionTypes.SavedReportReceipt.Name,
                    DCTypes.GnivcReport.TransactionTypes.Protocol.Name,
                    DCTypes.GnivcReport.TransactionTypes.ProtocolReceipt.Name,
                    DCTypes.GnivcReport.TransactionTypes.Notification.Name,
                    DCTypes.GnivcReport.TransactionTypes.SavedNotification.Name
                };
    }
}
