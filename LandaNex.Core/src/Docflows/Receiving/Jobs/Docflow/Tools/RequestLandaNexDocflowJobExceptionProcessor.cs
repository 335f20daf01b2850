/*
 * Records a failed docflow request job as a saved error on one of the docflow's transactions and
 * returns it as a one-entry map. If a DC with the docflow's id already exists in the database, an
 * UnknownDocuments stub is used as the transaction. Otherwise the main transaction is used: a stub
 * built from the metadata when the detailed docflow is null, or the docflow's main-or-first
 * transaction when it is present. One committed session container then converts the exception,
 * removes the bad DC record, saves the bad transactions and updates the account's last package
 * date.
 */
using System;
using System.Collections.Generic;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.Types;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Exceptions;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Exceptions.Converting;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Container;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.Docflow.Tools
{
    public class RequestLandaNexDocflowJobExceptionProcessor : IRequestLandaNexDocflowJobExceptionProcessor
    {
        public RequestLandaNexDocflowJobExceptionProcessor(
            [NotNull] ITransactionProvider transactionProvider,
            [NotNull] IKELiteDocflowMainTransactionTypeResolver mainTransactionTypeResolver,
            [NotNull] ISessionContainerFactory sessionContainerFactory,
            [NotNull] IDocflowSavingExceptionConverter docflowSavingExceptionConverter)
        {
            this.transactionProvider = transactionProvider ?? throw new ArgumentNullException(nameof(transactionProvider));
            this.mainTransactionTypeResolver = mainTransactionTypeResolver ?? throw new ArgumentNullException(nameof(mainTransactionTypeResolver));
            this.sessionContainerFactory = sessionContainerFactory ?? throw new ArgumentNullException(nameof(sessionContainerFactory));
            this.docflowSavingExceptionConverter = docflowSavingExceptionConverter ?? throw new ArgumentNullException(nameof(docflowSavingExceptionConverter));
        }

        public IDictionary<LandaNexTransaction, DocflowSavingException> Process(IAccount account, LandaNexDocflow docflowMetaData, LandaNexDocflow docflow, Exception exception, bool isJobRetry)
        {
            if (account == null)
                throw new ArgumentNullException(nameof(account));
            if (docflowMetaData == null)
                throw new ArgumentNullException(nameof(docflowMetaData));
            if (exception == null)
                throw new ArgumentNullException(nameof(exception));
            if (docflow == null)
                return Process(account, docflowMetaData, CreateMainTransactionStub, exception, isJobRetry); // сохраняем ошибку в основную транзакцию до этапа получения детальных ДО
            // This path uses the detailed docflow, so the transaction comes from the docflow's own
            // Transactions list rather than from a stub.
            Func<LandaNexDocflow, LandaNexTransaction> getOrCreateTransaction = x => transactionProvider.GetMainOrFirst(x);
            return Process(account, docflow, getOrCreateTransaction, exception, isJobRetry);
        }

        private IDictionary<LandaNexTransaction, DocflowSavingException> Process(IAccount account, LandaNexDocflow docflow, Func<LandaNexDocflow, LandaNexTransaction> getOrCreateTransaction, Exception exception, bool isJobRetry)
        {
            // The existence check takes priority over the chosen transaction factory. For example,
            // if the docflow id is already stored, the transaction is an UnknownDocuments stub
            // with that id even when a detailed docflow with a main transaction was supplied.
            var transaction
                = IsDCExists(docflow)
                      ? CreateUnknownDocumentsTransactionStub(docflow)
                      : getOrCreateTransaction(docflow);
            return Process(account, docflow, transaction, exception, isJobRetry);
        }

        /// <summary>
        /// The check uses its own session container, disposed before the committed container below
        /// is opened.
        /// </summary>
        private bool IsDCExists(LandaNexDocflow docflow)
        {
            using (var sessionContainer = sessionContainerFactory.GetSessionContainer())
                return sessionContainer.Get<IDCManager>().Exists(docflow.Id);
        }

        private LandaNexTransaction CreateMainTransactionStub(LandaNexDocflow docflowMetaData)
        {
            // The stub shares the docflow's id. Its type comes from the main transaction type
            // resolver, so an unsupported DocflowType throws here as it would in the job factory.
            return new LandaNexTransaction
                {
                    Id = docflowMetaData.Id,
                    Type = mainTransactionTypeResolver.ResolveFor(docflowMetaData),
                    CreationDate = GetCreationDate(docflowMetaData),
                };
        }

        private LandaNexTransaction CreateUnknownDocumentsTransactionStub(LandaNexDocflow docflow)
        {
            return new LandaNexTransaction
                {
                    Id = docflow.Id,
                    Type = TransactionType.UnknownDocuments,
                    CreationDate = GetCreationDate(docflow),
                };
        }

        /// <summary>
        /// Both stubs take their creation date from LastChangeDateTimeUTC, which the converter
        /// copies from the bad DC record.
        /// </summary>
        private DateTime GetCreationDate(LandaNexDocflow docflow)
        {
            return docflow.LastChangeDateTimeUTC;
        }

        private IDictionary<LandaNexTransaction, DocflowSavingException> Process(IAccount account, LandaNexDocflow docflow, LandaNexTransaction transaction, Exception exception, bool isJobRetry)
        {
            using (var sessionContainer = sessionContainerFactory.GetSessionCommitedContainer(false))
            {
                // The exception is converted first, so the saved bad transactions contain the
                // converted exception for the chosen transaction.
                var result
                    = new Dictionary<LandaNexTransaction, DocflowSavingException>
                        {
                            {transaction, docflowSavingExceptionConverter.ToDocflowSavingException(exception, transaction, docflow, account)}
                        };
                // The bad DC record for this docflow is removed before its bad transactions are
                // saved. Then the last package date update runs with the retry flag, and its
                // boolean result is ignored.
                sessionContainer.Get<IBadDCDatabaseService>().RemoveBadDC(docflow);
                sessionContainer.Get<IBadDCDatabaseService>().SaveOrUpdateBadTransactions(account, docflow, result);
                sessionContainer.Get<IAccountLastPackageDateTimeUpdater>().Update(account, docflow, isJobRetry);
                return result;
            }
        }

        private readonly ITransactionProvider transactionProvider;
        private readonly IKELiteDocflowMainTransactionTypeResolver mainTransactionTypeResolver;
        private readonly ISessionContainerFactory sessionContainerFactory;
        private readonly IDocflowSavingExceptionConverter docflowSavingExceptionConverter;
    }
}
