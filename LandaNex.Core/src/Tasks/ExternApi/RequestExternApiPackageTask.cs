/*
 * Downloads one package of an existing extern API docflow and applies it to the local document
 * container. The constructor fixes the docflow kind from TDC once. IsActual asks both the base
 * class and a receiver, chosen by the package's transaction name, whether the job still matters.
 * DoExecute fetches the transaction, loads its content, has the receiver turn it into a DC,
 * updates that DC's status and records the package as received.
 */
using KE.API;
using KE.API.ExternApiService;
using KE.API.TransportObjects;
using KE.API.TransportObjects.TransportPackage;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Infos;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.ExternApi;
using TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.ExternApi
{
    public class RequestExternApiPackageTask<TDC> : RequestPackageTaskBase
        where TDC : IDC
    {
        public RequestExternApiPackageTask(
            IDCManager dcManager,
            IBadTransactionInfoManager badTransactionInfoManager,
            IDCOrganizationChecker dcOrganizationChecker,
            IWebTransportFactory webTransportFactory,
            IReceivedPackageManager receivedPackageManager,
            IExternDocumentContentRetriever documentContentRetriever,
            IReceiverFactory<TDC> receiverFactory,
            IDCStatusUpdater<TDC> statusUpdater,
            IExternDocflowEnumDetector externDocflowEnumDetector)
            : base(dcManager, badTransactionInfoManager, dcOrganizationChecker)
        {
            this.webTransportFactory = webTransportFactory;
            this.receivedPackageManager = receivedPackageManager;
            this.documentContentRetriever = documentContentRetriever;
            this.receiverFactory = receiverFactory;
            this.statusUpdater = statusUpdater;
            // Resolved once per task instance, so a TDC the detector does not support makes
            // construction throw NotSupportedException.
            docflowType = externDocflowEnumDetector.GetDocflowEnumFor(typeof(TDC));
        }

        public override bool IsActual(IJob job)
        {
            // Any job passed here must be an IRequestPackageJob, or the cast throws
            // InvalidCastException.
            var requestJob = (IRequestPackageJob) job;
            var receiver = receiverFactory.CreateReceiver(requestJob.PackageInfo.TransactionName);
            // The && short-circuits, so receiver.IsActual is consulted only when the base check
            // passes.
            return base.IsActual(job) && receiver.IsActual(requestJob.PackageInfo);
        }

        protected override object DoExecute(IJob job)
        {
            var account = job.GetAccount();
            var requestJob = (IRequestPackageJob) job;
            var packageInfo = requestJob.PackageInfo;
            var service = webTransportFactory.CreateExternApiService(account);

            // The AUO scopes the request to the account's abonent and user and to the package's
            // organization.
            var auo = new AUO(account.AbonentId, account.UserId, packageInfo.GetOrganizationId());
            var docflowService = service.GetDocflowService(docflowType);
            var transaction = docflowService.GetDocflowTransaction(auo, packageInfo.DCId, packageInfo.PackageId);

            var externPackageLoader = new ExternPackageLoader(
                service.LoadContentService, docflowService, documentContentRetriever);
            var externPackage = externPackageLoader.LoadPackage(docflowType, transaction, account.Certificate, null);

            // The order is receive, update status, then record under the package id. If Receive
            // throws, nothing is recorded as received.
            var dc = receiverFactory.CreateReceiver(packageInfo.TransactionName).Receive(externPackage, packageInfo, account);
            statusUpdater.UpdateDCStatus(dc);
            receivedPackageManager.Add(packageInfo.PackageId, dc);
            // The loaded package is kept on the job, so it is still available after this method
            // returns.
            requestJob.ExternPackage = externPackage;
            return dc;
        }

        private readonly IReceiverFactory<TDC> receiverFactory;
        private readonly IWebTransportFactory webTransportFactory;
        private readonly IReceivedPackageManager receivedPackageManager;
        private readonly IExternDocumentContentRetriever documentContentRetriever;
        private readonly IDCStatusUpdater<TDC> statusUpdater;
        private readonly ExternDocFlowEnum docflowType;
    }
}
