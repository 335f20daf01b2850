/*
 * Package info for the Sfr report docflow. It reports DCType.Sfr, converts TransactionName to user
 * text through one provider shared by all instances, and gives the base class an empty transaction
 * order.
 */
using System.Collections.Generic;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.UserInterfaceNames.Transactions.Providers;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.Infos
{
    public class SfrReportPackageInfo : PackageInfo
    {
        private static readonly SfrReportUserInterfaceTransactionNameProvider userInterfaceTransactionNameProvider
            = new SfrReportUserInterfaceTransactionNameProvider();

        /// <summary>
        /// This list is shared and empty, and nothing in this class fills it.
        /// </summary>
        private static readonly List<string> transactionOrderedList
            = new List<string>();

        public SfrReportPackageInfo(PackageInfoParams packageInfoParams)
            : base(packageInfoParams, transactionOrderedList)
        {
        }

        public override DCType DCType
        {
            get { return DCType.Sfr; }
        }

        internal override string GetDocumentUserText()
        {
            return userInterfaceTransactionNameProvider.Get(TransactionName);
        }

        internal override Job CreateRequestJob(IAccount account, PackageMark packageMark)
        {
            // Sfr packages cannot create request jobs, and the exception message names this method
            // to show where it was hit.
            throw new System.NotImplementedException("SfrReportPackageInfo.CreateRequestJob");
        }
    }
}
