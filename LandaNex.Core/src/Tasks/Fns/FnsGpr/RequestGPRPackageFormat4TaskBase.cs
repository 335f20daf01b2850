/*
 * Fetches one package by its PackageInfo from the web service, deserializes it as a format-4
 * package, logs it, and hands it to a receiver that turns it into a document circulation.
 * Subclasses supply the actual request call and the receiver. The base class handles the remaining
 * steps in a fixed order.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Infos;
using TelnoVik.GARLENOR.LandaNex.Core.Service;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.FnsGpr;
using TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.PFR;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns.FnsGpr
{
    public abstract class RequestGPRPackageFormat4TaskBase : RequestPackageTaskBase
    {
        protected RequestGPRPackageFormat4TaskBase(IDCOrganizationChecker dcOrganizationChecker, IDCManager dcManager, IReceivedPackageManager receivedPackageManager,
                                                   IWebTransportFactory webTransportFactory, IBadTransactionInfoManager badTransactionInfoManager, IPackageTransformerFormat4 packageTransformer)
            : base(dcManager, badTransactionInfoManager, dcOrganizationChecker)
        {
            this.receivedPackageManager = receivedPackageManager;
            this.webTransportFactory = webTransportFactory;
            this.packageTransformer = packageTransformer;
        }

        protected abstract byte[] RequestPackage(IAccount account, IKEWebService webService, PackageInfo packageInfo);

        protected abstract IPackageReceiver CreateReceiver(IRequestPackageJob job);

        /// <summary>
        /// The cast throws if the job is not an IRequestPackageJob. The package is registered under
        /// its PackageId only after Receive returns, so a failed fetch, deserialization or receive
        /// leaves nothing recorded. The circulation that Receive produced is both stored and
        /// returned.
        /// </summary>
        protected override object DoExecute(IJob job)
        {
            var account = job.GetAccount();
            var requestPackageJob = (IRequestPackageJob)job;
            var service = webTransportFactory.CreateWebService(account);
            var packageResult = RequestPackage(account, service, requestPackageJob.PackageInfo);
            var package = packageTransformer.Deserialize(packageResult);
            packageLogger.LogPackage4(package);
            var receiver = CreateReceiver(requestPackageJob);
            var dc = receiver.Receive(package, requestPackageJob.PackageInfo, account);
            receivedPackageManager.Add(requestPackageJob.PackageInfo.PackageId, dc);
            return dc;
        }

        private readonly IReceivedPackageManager receivedPackageManager;
        private readonly IWebTransportFactory webTransportFactory;
        private readonly IPackageTransformerFormat4 packageTransformer;
        /// <summary>
        /// Created per instance and writes the package description to the logger named
        /// "KEWebService".
        /// </summary>
        private readonly IPackageDescriptionLogger packageLogger = new PackageDescriptionLogger(log4net.LogManager.GetLogger("KEWebService"));
    }
}
