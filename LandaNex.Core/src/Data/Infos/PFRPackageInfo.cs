/*
 * Package info for the Pfr docflow. It orders transactions by a fixed list of names and maps
 * transaction names to user text through a report name provider. It also adds a mutable
 * signature-problem flag that takes part in equality and hashing.
 */
using System;
using System.Collections.Generic;

using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.UserInterfaceNames.Transactions.Providers;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.Infos
{
    public class PFRPackageInfo : PackageInfo, IEquatable<PFRPackageInfo>
    {
        /// <summary>
        /// Each instance gets its own name provider, while the ordering list is shared by all
        /// instances.
        /// </summary>
        public PFRPackageInfo(PackageInfoParams packageInfoParams) : base(packageInfoParams, transactionOrderedList)
        {
            userInterfaceTransactionNameProvider = new PfrReportUserInterfaceTransactionNameProvider();
        }

        public bool Equals(PFRPackageInfo obj)
        {
            if (ReferenceEquals(null, obj))
                return false;
            if (ReferenceEquals(this, obj))
                return true;
            // Beyond the base fields, the signature-problem flags must also match.
            return base.Equals(obj) && obj.hasSignatureProblem.Equals(hasSignatureProblem);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
                return false;
            if (ReferenceEquals(this, obj))
                return true;
            // The cast with as turns any other type into null, which Equals(PFRPackageInfo) then
            // reports as unequal.
            return Equals(obj as PFRPackageInfo);
        }

        public override int GetHashCode()
        {
            // Because the flag feeds the hash, changing HasSignatureProblem while the object sits
            // in a hashed collection leaves it under the wrong hash.
            return base.GetHashCode() * 397 ^ hasSignatureProblem.GetHashCode();
        }

        public override DCType DCType { get; } = DCType.Pfr;

        public bool HasSignatureProblem
        {
            get { return hasSignatureProblem; }
            set { hasSignatureProblem = value; }
        }

        internal override string GetDocumentUserText()
        {
            return userInterfaceTransactionNameProvider.Get(TransactionName);
        }

        [Obsolete("Старый механизм")]
        internal override Job CreateRequestJob(IAccount account, [CanBeNull] PackageMark packageMark)
        {
            throw new NotImplementedException();
        }

        private bool hasSignatureProblem;
        private readonly IUserInterfaceTransactionNameProvider userInterfaceTransactionNameProvider;

        private static readonly List<string> transactionOrderedList;

        static PFRPackageInfo()
        {
            // Names are ranked by position for CompareTo, with report first and declineNotice
            // last. A name missing from the list ranks -1 and sorts before all of them.
            transactionOrderedList = new List<string>();
            transactionOrderedList.Add("report");
            transactionOrderedList.Add("reportSendError");
            transactionOrderedList.Add("reportAcknowledgement");
            transactionOrderedList.Add("protocol");
            transactionOrderedList.Add("protocolReceipt");
            transactionOrderedList.Add("protocolPositive");
            transactionOrderedList.Add("protocolSuppositive");
            transactionOrderedList.Add("protocolProviderReceipt");
            transactionOrderedList.Add("declineNotice");
        }
    }
}
