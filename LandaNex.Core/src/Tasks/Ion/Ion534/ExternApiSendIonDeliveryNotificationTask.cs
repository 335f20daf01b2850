/*
 * Sends an ION delivery notification through the extern API, reusing the generic
 * delivery-notification task and changing only how the transaction and AUO are found.
 * GetTranscationAndAUO first tries the base lookup. If that lookup fails with a
 * DoclfowNotFoundException anywhere in the caught exception, it repeats the transaction request
 * with an AUO built for the account's head organization. The returned TransactionAndAUO then
 * carries that head-organization AUO, so later steps that use it act on behalf of that
 * organization. Any other failure is rethrown unchanged.
 */
using log4net;
using KE.API.ExternApiService;
using KE.API.TransportObjects.TransportPackage;
using TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.DecryptedContentSending;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.ION;
using TelnoVik.GARLENOR.LandaNex.Core.Service;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.ExternApi.Exceptions;
using TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.ExternApi;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;
using System;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Ion.Ion534
{
    public class ExternApiSendIonDeliveryNotificationTask : ExternApiSendDeliveryNotificationTask<IFnsIonDC>
    {
        private static readonly ILog log = LogManager.GetLogger("Core");

        /// <summary>
        /// Used only in the fallback path to resolve the account's head organization.
        /// </summary>
        private readonly IOrganizationsManager organizationsManager;

        public ExternApiSendIonDeliveryNotificationTask(IJobManager jobManager, IWebTransportFactory webTransportFactory, IDCManager dcManager, IDocumentSigner documentSigner, ICryptServiceOld cryptService, IReceivedPackageManager receivedPackageManager, IAUOFromDCExtractor auoExtractor, IExternDocflowEnumDetector docflowEnumDetector,
                                                        ExternApi.SignCertificateProviders.ISignCertificateProvider<IFnsIonDC> signCertificateProvider, IOrganizationsManager organizationsManager)
            : base(jobManager, webTransportFactory, dcManager, documentSigner, cryptService, receivedPackageManager, auoExtractor, signCertificateProvider, docflowEnumDetector)
        {
            this.organizationsManager = organizationsManager;
        }

        // Задача: найти транзакцию, на которую мы должны отправить ИС.
        // Проблема: транзакцию мы должны найти в пакете, присланном нам на предыдущем шаге обработки, но сделать это проблематично, 
        // если we are trying to use department mri, т.к. обращение к extern api с таким AUO ничего не находит.
        // Поэтому на случай, если транзакцию не найдено, обращаемся с запросом от имени главной организации аккаунта.
        protected override TransactionAndAUO GetTranscationAndAUO(IFnsIonDC dc, Guid transactionId, IExternApiDocflowService docflowService)
        {
            try
            {
                return base.GetTranscationAndAUO(dc, transactionId, docflowService);
            }
            catch (Exception exception)
            {
                // Only this exception type triggers the fallback, and every other exception
                // reaches the rethrow below.
                var docflowNotFoundException = exception.FindInnerException<DoclfowNotFoundException>();
                if (docflowNotFoundException != null)
                {
                    var account = dc.GetAccount();
                    var organization = organizationsManager.GetOrganization(account.HeadOrgId);
                    // The abonent and user ids stay the account's own, and only the organization
                    // part is replaced with the head organization's id.
                    var auo = new KE.API.AUO(account.AbonentId, account.UserId, organization.OrganizationId);
                    log.Info($"DocflowNotFoundException. Attempt to get transaction for main org.");
                    // This is the same dc id and transaction id as the failed attempt. An
                    // exception here is not caught and propagates to the caller.
                    var docflowTransaction = docflowService.GetDocflowTransaction(auo, dc.Id, transactionId);
                    return new TransactionAndAUO(docflowTransaction, auo);
                }

                // A bare throw keeps the original stack trace.
                throw;
            }
        }
    }
}
