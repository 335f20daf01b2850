/*
 * Package info for the Fns docflow. It fixes the DCType, supplies the order in which transaction
 * names are sorted, gives the user-facing text of a transaction and creates the job that requests
 * the package. The ordering list is static and built once in the static constructor, and every
 * instance passes that same list to PackageInfo.
 */
using System;
using System.Collections.Generic;

using TelnoVik.GARLENOR.DocumentCirculationsDescription;
using TelnoVik.GARLENOR.DocumentCirculationsDescription.Report;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns.Mns705;
using DCType = TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.DCType;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.Infos
{
    public class Fns705PackageInfo : PackageInfo, IEquatable<Fns705PackageInfo>
    {
        /// <summary>
        /// The static list is already filled when this runs, because the static constructor
        /// finishes before the first instance is created.
        /// </summary>
        public Fns705PackageInfo(PackageInfoParams packageInfoParams) : this(packageInfoParams, transactionOrderedList)
        {
        }

        protected Fns705PackageInfo(PackageInfoParams packageInfoParams, List<string> transactionOrderedList) : base(packageInfoParams, transactionOrderedList)
        {
        }

        /// <summary>
        /// Adds no fields of its own, so equality is exactly the PackageInfo comparison.
        /// </summary>
        public bool Equals(Fns705PackageInfo other)
        {
            if (ReferenceEquals(null, other))
                return false;
            if (ReferenceEquals(this, other))
                return true;
            return base.Equals(other);
        }

        public override DCType DCType { get; } = DCType.Fns;

        internal static Fns705PackageInfo Create(ResponseNewsLogDCEvent dcEvent)
        {
            return new Fns705PackageInfo(PackageInfoParams.Create(dcEvent));
        }

        internal override string GetDocumentUserText()
        {
            return FnsTransactionUserName.GetDocumentUserText(TransactionName);
        }

        internal override Job CreateRequestJob(IAccount account, [CanBeNull] PackageMark packageMark)
        {
            return new RequestFns705PackageJob(this, packageMark, account);
        }

        /// <summary>
        /// The position of each name here is its rank in PackageInfo.CompareTo. ReportForChecking
        /// sorts first and ProtocolSignature last, so ProviderProtocol (1) compared with Report (2)
        /// gives -1.
        /// </summary>
        static Fns705PackageInfo()
        {
            transactionOrderedList = new List<string>();
            transactionOrderedList.Add(TransactionTypes.ReportForChecking.Name);
            transactionOrderedList.Add(TransactionTypes.ProviderProtocol.Name);
            transactionOrderedList.Add(TransactionTypes.Report.Name);
            transactionOrderedList.Add(TransactionTypes.Confirmation.Name);
            transactionOrderedList.Add(TransactionTypes.ConfirmationOrganizationSignature.Name);
            transactionOrderedList.Add(TransactionTypes.ConfirmationSignature.Name);
            transactionOrderedList.Add(TransactionTypes.ReportSignature.Name);
            transactionOrderedList.Add(TransactionTypes.Protocol.Name);
            transactionOrderedList.Add(TransactionTypes.ProtocolConfirmation.Name);
            transactionOrderedList.Add(TransactionTypes.ProtocolSignature.Name);
        }

        /// <summary>
        /// Static field initializers run before the static constructor body, so TransactionTypes is
        /// already set when the list is built.
        /// </summary>
        private static readonly ReportTransactionTypes TransactionTypes = MNSReport.MNSReportDC.TransactionTypes;
        private static readonly List<string> transactionOrderedList; 
    }
}
