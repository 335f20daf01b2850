/*
 * Creates the receiver that handles one incoming GNIVC report package for an account. Each Create
 * call builds a fresh set of objects: DC and subject helpers, a CryptoApi crypt, a GNIVC crypt
 * factory bound to the account's web service, and a parser that shares them. It then picks the
 * receiver class by comparing the package's transaction name with known transaction type names, in
 * a fixed order. Receivers get different dependencies: report and confirmation receivers also get
 * the subject helper, protocol and notification receivers get the job queue editor, and receipt
 * receivers get only the parser and helper. An unrecognized transaction name throws
 * ApplicationException.
 */
using System;
using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.DocumentCirculationsDescription;
using TelnoVik.GARLENOR.DocumentCirculationsDescription.Cryptography;
using TelnoVik.GARLENOR.DocumentCirculationsDescription.GnivcReport;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.AccountSelectors;
using TelnoVik.GARLENOR.LandaNex.Core.Data.AccountSelectors.Fns;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Infos;
using TelnoVik.GARLENOR.LandaNex.Core.Service.AutoProcessing.AutoExport;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.FnsGpr.GnivcCryptography;
using TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.FnsGpr
{
    public class FnsGprPackagesReceiverFactory : IFnsGprPackagesReceiverFactory
    {
        public FnsGprPackagesReceiverFactory(IJobQueueEditor jobQueueEditor, IMNSReportManager mnsReportManager, IFns534ReportManager fns534ReportManager, ICryptServiceOld cryptService, IDCManager dcManager, ICertificateManager certificateManager, ISignaturesManager signaturesManager, IAccountManager accountManager, IDocumentExporter documentExporter, IWebTransportFactory webTransportFactory)
        {
            this.jobQueueEditor = jobQueueEditor;
            this.mnsReportManager = mnsReportManager;
            this.fns534ReportManager = fns534ReportManager;
            this.cryptService = cryptService;
            this.dcManager = dcManager;
            this.certificateManager = certificateManager;
            this.signaturesManager = signaturesManager;
            this.accountManager = accountManager;
            this.documentExporter = documentExporter;
            this.webTransportFactory = webTransportFactory;
        }

        [NotNull]
        public IFnsGprPackagesReceiver Create(PackageInfo packageInfo, IAccount account)
        {
            var helper = new FnsGprReceiverDCHelper(mnsReportManager);
            // The subject helper needs an account selector built over the account manager; the
            // selector's third argument is passed as null.
            var subjectHelper = new FnsGprReceiverSubjectHelper(mnsReportManager, fns534ReportManager, new FnsAccountSelector(new AccountSelectorSource(accountManager), accountManager, null));
            ICrypt cryptApi = cryptService.CreateCrypt(CryptographyTypes.CryptoApi);
            // The crypt factory talks to the web service created for this account, so a parser and
            // its receiver serve only the account passed to Create.
            IGnivcCryptFactory gnivcCryptFactory = new GnivcCryptFactory(webTransportFactory.CreateWebService(account), certificateManager);
            IFnsGprPackageParser parser = new FnsGprPackageParser(dcManager, certificateManager, signaturesManager, cryptApi,
                                                                  documentExporter, gnivcCryptFactory);
            // The checks run top to bottom and the first match returns. Each known name maps to
            // exactly one receiver class.
            if(IsMatched(packageInfo, transactionTypes.Report))
                return new FnsGprReportPackageReceiver(parser, helper, subjectHelper);
            if(IsMatched(packageInfo, transactionTypes.Confirmation))
                return new FnsGprConfirmationPackageReceiver(parser, helper, subjectHelper);
            if(IsMatched(packageInfo, transactionTypes.ConfirmationReceipt))
                return new FnsGprConfirmationReceiptPackageReceiver(parser, helper);
            if(IsMatched(packageInfo, transactionTypes.ReportReceipt))
                return new FnsGprReportReceiptPackageReceiver(parser, helper);
            if(IsMatched(packageInfo, transactionTypes.Protocol))
                return new FnsGprProtocolPackageReceiver(parser, helper, jobQueueEditor);
            if(IsMatched(packageInfo, transactionTypes.ProtocolReceipt))
                return new FnsGprProtocolReceiptPackageReceiver(parser, helper);
            if(IsMatched(packageInfo, transactionTypes.Notification))
                return new FnsGprNotificationPackageReceiver(parser, helper, jobQueueEditor);
            if(IsMatched(packageInfo, transactionTypes.SavedNotification))
                return new FnsGprSavedNotificationPackageReceiver(parser, helper);
            // This is reached when no transaction type name matches. The message includes the
            // unrecognized name.
            throw new ApplicationException("Неизвестная транзакция " + packageInfo.TransactionName);
        }

        private static bool IsMatched(PackageInfo packageInfo, AbstractTypeName transactionType)
        {
            // Plain string equality, so the comparison is ordinal and case-sensitive.
            return packageInfo.TransactionName == transactionType.Name;
        }

        /// <summary>
        /// Transaction type names come from the GNIVC report document circulation description.
        /// </summary>
        private readonly GnivcReportTransactionTypes transactionTypes = DCTypes.GnivcReport.TransactionTypes;
        private readonly IJobQueueEditor jobQueueEditor;
        private readonly IMNSReportManager mnsReportManager;
        private readonly IFns534ReportManager fns534ReportManager;
        private readonly ICryptServiceOld cryptService;
        private readonly IDCManager dcManager;
        private readonly ICertificateManager certificateManager;
        private readonly ISignaturesManager signaturesManager;
        private readonly IAccountManager accountManager;
        private readonly IDocumentExporter documentExporter;
        private readonly IWebTransportFactory webTransportFactory;
    }
}
