/*
 * Hands a received MNS report transaction to the first registered receiver that accepts it and
 * returns that receiver's result. If no receiver matches, the result is null. The receivers are
 * shared by all instances: they sit in a static list filled once by the static constructor, in the
 * fixed order in which matching is tried. Before each Receive call the chosen receiver is given
 * this instance's managers and the current account through Init.
 */
using System.Collections.Generic;
using System.Linq;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Infos;
using TelnoVik.GARLENOR.LandaNex.Core.Data.MNSReport;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Accounts;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.mnsReportTransactionsReceiver
{
    public class MNSReportTransactionsReceiver : IMNSReportTransactionsReceiver
    {
        public MNSReportTransactionsReceiver(IMNSReportManager reportManager, IAccountValidator accountValidator, IOrganizationsManager organizationsManager,
                                             IJobQueueEditor jobQueueEditor, ICertificateManager certificateManager,
                                             ISignaturesManager signaturesManager, ICryptServiceOld cryptService)
        {
            this.reportManager = reportManager;
            this.accountValidator = accountValidator;
            this.organizationsManager = organizationsManager;
            this.jobQueueEditor = jobQueueEditor;
            this.certificateManager = certificateManager;
            this.signaturesManager = signaturesManager;
            this.cryptService = cryptService;
        }

        public MNSReportDC Receive(IAccount account, MNSReportTransactionInfo transactionInfo, PackageInfo packageInfo)
        {
            TransactionReceiver transactionReceiver = FindReceiver(transactionInfo);
            if(transactionReceiver != null)
            {
                // Init must come before Receive. The receiver is a shared object, so each call
                // sets it up again with the current account and managers.
                transactionReceiver.Init(reportManager, accountValidator, organizationsManager, cryptService, account, jobQueueEditor, certificateManager, signaturesManager);
                return transactionReceiver.Receive(transactionInfo, packageInfo);
            }

            return null;
        }

        private static TransactionReceiver FindReceiver(MNSReportTransactionInfo transactionInfo)
        {
            // List order decides the outcome when more than one receiver's IsMatched would accept
            // the transaction.
            return receivers.FirstOrDefault(receiver => receiver.IsMatched(transactionInfo));
        }

        private readonly IMNSReportManager reportManager;
        private readonly IAccountValidator accountValidator;
        private readonly IOrganizationsManager organizationsManager;
        private readonly IJobQueueEditor jobQueueEditor;
        private readonly ICertificateManager certificateManager;
        private readonly ISignaturesManager signaturesManager;
        private readonly ICryptServiceOld cryptService;

        private static readonly List<TransactionReceiver> receivers = new List<TransactionReceiver>();

        static MNSReportTransactionsReceiver()
        {
            receivers.Add(new ReportTransactionReceiver());
            receivers.Add(new ProviderProtocolTransactionReceiver());
            receivers.Add(new ReportConfirmationTransactionReceiver());
            receivers.Add(new ConfirmationOrganizationSignatureTransactionReceiver());
            receivers.Add(new ReportSignatureTransactionReceiver());
            receivers.Add(new ProtocolTransactionReceiver());
            receivers.Add(new ProtocolSignatureTransactionReceiver());
        }
    }
}
