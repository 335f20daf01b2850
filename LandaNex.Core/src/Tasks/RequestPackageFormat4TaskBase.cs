/*
 * Base for tasks that fetch one package in format 4 for a job. It requests the package for the
 * job's account and package info, logs a description of the response, turns the response into a
 * document circulation through the package receiver, and records that package id as received
 * together with the result. Subclasses pass in the dependencies, and the base class does the whole
 * fetch.
 */
using log4net;
using TelnoVik.GARLENOR.Channel.Format4;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Format4;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.PFR;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks
{
    public abstract class RequestPackageFormat4TaskBase : RequestPackageTaskBase
    {
        protected RequestPackageFormat4TaskBase(IDCManager dcManager, IBadTransactionInfoManager badTransactionInfoManager
                                                , IDCOrganizationChecker dcOrganizationChecker, IPackageFormat4Requester packageFormat4Requester
                                                , IPackageReceiver packageReceiver, IReceivedPackageManager receivedPackageManager)
            : base(dcManager, badTransactionInfoManager, dcOrganizationChecker)
        {
            this.packageFormat4Requester = packageFormat4Requester;
            this.packageReceiver = packageReceiver;
            this.receivedPackageManager = receivedPackageManager;
        }

        protected override object DoExecute(IJob job)
        {
            // The job must implement IRequestPackageJob, or this cast throws InvalidCastException.
            var requestPackageJob = (IRequestPackageJob)job;
            var account = requestPackageJob.GetAccount();
            var packageInfo = requestPackageJob.PackageInfo;
            var responsePackageFormat4 = packageFormat4Requester.Request(account, packageInfo);
            // Logging comes before receiving, so a response that then fails in Receive is still
            // logged.
            packageLogger.LogPackage4(responsePackageFormat4);

            var dc = packageReceiver.Receive(responsePackageFormat4, packageInfo, account);
            // The package is marked received only after Receive returns, so an exception there
            // leaves it unrecorded.
            receivedPackageManager.Add(packageInfo.PackageId, dc);

            return dc;
        }

        private readonly IPackageFormat4Requester packageFormat4Requester;
        private readonly IPackageReceiver packageReceiver;
        private readonly IReceivedPackageManager receivedPackageManager;
        /// <summary>
        /// Writes to the log4net logger named KEWebService, with a new description logger per task
        /// instance.
        /// </summary>
        private readonly IPackageDescriptionLogger packageLogger = new PackageDescriptionLogger(LogManager.GetLogger("KEWebService"));
    }
}
