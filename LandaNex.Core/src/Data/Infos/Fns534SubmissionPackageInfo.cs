/*
 * Package info for the Fns534 submission docflow. It reports DCType.Fns534Submission, turns its
 * transaction name into user text through one provider shared by all instances, and cannot create
 * request jobs.
 */
using System.Collections.Generic;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.UserInterfaceNames.Transactions;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.UserInterfaceNames.Transactions.Providers;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.Infos
{
    public class Fns534SubmissionPackageInfo : PackageInfo
    {
        private static readonly Fns534SubmissionUserInterfaceTransactionNameProvider userInterfaceTransactionNameProvider
            = new Fns534SubmissionUserInterfaceTransactionNameProvider();

        /// <summary>
        /// This list is empty, so the base class gets no transaction order for this docflow. Every
        /// package shares the same list instance.
        /// </summary>
        private static readonly List<string> transactionOrderedList
            = new List<string>(); 

        public Fns534SubmissionPackageInfo(PackageInfoParams packageInfoParams)
            : base(packageInfoParams, transactionOrderedList)
        {
        }

        public override DCType DCType { get { return DCType.Fns534Submission; } }

        internal override string GetDocumentUserText()
        {
            return userInterfaceTransactionNameProvider.Get(TransactionName);
        }

        internal override Job CreateRequestJob(IAccount account, PackageMark packageMark)
        {
            // Request jobs are not supported for this docflow, so any caller that reaches this
            // method gets NotImplementedException.
            throw new System.NotImplementedException("Fns534SubmissionPackageInfo.CreateRequestJob");
        }
    }
}
