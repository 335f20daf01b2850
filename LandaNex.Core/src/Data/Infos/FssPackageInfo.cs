/*
 * Package info for the Fss docflow, with a three-step transaction order: report, its delivery
 * notification, then protocol. Each instance converts TransactionName to user text through its own
 * Fss provider. Equality and hashing come from PackageInfo, and request jobs are not supported.
 */
using System.Collections.Generic;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.UserInterfaceNames.Transactions.Providers;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.Infos
{
    public class FssPackageInfo : PackageInfo
    {
        /// <summary>
        /// The static list declared at the bottom is already initialized when the base constructor
        /// receives it, because static initializers run before the first instance is built.
        /// </summary>
        public FssPackageInfo(PackageInfoParams packageInfoParams)
            : base(packageInfoParams, transactionOrderedList)
        {
            userInterfaceTransactionNameProvider = new FssUserInterfaceTransactionNameProvider();
        }

        public override DCType DCType { get { return DCType.Fss; } }

        internal override string GetDocumentUserText()
        {
            return userInterfaceTransactionNameProvider.Get(TransactionName);
        }

        internal override Job CreateRequestJob(IAccount account, PackageMark packageMark)
        {
            throw new System.NotImplementedException();
        }

        public bool Equals(FssPackageInfo other)
        {
            return base.Equals(other);
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;
            if (ReferenceEquals(this, obj))
                return true;
            // An object of another type becomes null here, and the comparison is left to
            // PackageInfo.
            return Equals(obj as FssPackageInfo);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        private static readonly List<string> transactionOrderedList
            = new List<string>
                {
                    "report",
                    "reportDeliveryNotification",
                    "protocol"
                };

        private readonly FssUserInterfaceTransactionNameProvider userInterfaceTransactionNameProvider;
    }
}
