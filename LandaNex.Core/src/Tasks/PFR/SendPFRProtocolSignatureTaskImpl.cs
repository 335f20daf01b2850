/*
 * Sends the receipt for a PFR report protocol document through the Extern API v2 and records the
 * resulting transaction. Execute picks a package generator for the circulation and builds the
 * protocol receipt package. It sends the package through the PFR report docflow service and
 * registers a non-empty transaction id with the received-package manager. A rejection carrying
 * NotAllowedTransactionException is logged and treated as already done.
 */
using System;
using JetBrains.Annotations;
using KE.API;
using KE.API.ExternDocflowServiceV2;
using KE.API.ExternDocflowServiceV2.DocflowDescriptions;
using KE.API.ExternDocflowServiceV2.TransportObjects;
using KE.API.TransportObjects.TransportPackage;
using log4net;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects.PFR;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.ExternApi.Exceptions;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.PFR;
using TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.PFR
{
    public class SendPFRProtocolSignatureTaskImpl : ISendPFRProtocolSignatureTaskImpl
    {
        private readonly log4net.ILog log = LogManager.GetLogger("");

        public SendPFRProtocolSignatureTaskImpl(IPfrPackageGeneratorSelector packageGeneratorSelector, IWebTransportFactory webTransportFactory, IReceivedPackageManager receivedPackageManager)
        {
            this.packageGeneratorSelector = packageGeneratorSelector;
            this.webTransportFactory = webTransportFactory;
            this.receivedPackageManager = receivedPackageManager;
        }

        public IPFRReportDC Execute(IAccount account, IPFRReportDC dc, Guid protocolDocumentId, AUO auo)
        {
            // The generator is chosen per circulation, so SelectFor(dc) must run before the
            // package for protocolDocumentId is built.
            var inputExternPackage = packageGeneratorSelector.SelectFor(dc).CreateProtocolReceiptPackage(dc, protocolDocumentId);
            IApiDocflowService<PfrReportDocflowDescription> docflowService = webTransportFactory.CreateExternApiV2Service(account).PfrReportServiceApi;
            Transaction transaction;
            try
            {
                transaction = docflowService.SendTransaction(auo, dc.Id, inputExternPackage);
            }
            catch (Exception ex)
            {
                // Only failures whose FindInnerException lookup returns a
                // NotAllowedTransactionException are absorbed. Any other exception is rethrown
                // with a bare throw, which keeps its original stack trace. The absorbed case is
                // logged as an attempt to resend an existing protocol signature and returns dc
                // without recording anything.
                if (ex.FindInnerException<NotAllowedTransactionException>() == null)
                    throw;
                log.Error("Попытались отправить существующую подпись под протоколом.", ex);
                return dc;
            }
            // An empty transaction id is never added, so only real transactions reach the
            // received-package manager; dc is returned on every path that does not throw.
            if (transaction.Id != Guid.Empty)
                receivedPackageManager.Add(transaction.Id, dc);
            return dc;
        }

        private readonly IPfrPackageGeneratorSelector packageGeneratorSelector;
        private readonly IWebTransportFactory webTransportFactory;
        private readonly IReceivedPackageManager receivedPackageManager;
    }
}
