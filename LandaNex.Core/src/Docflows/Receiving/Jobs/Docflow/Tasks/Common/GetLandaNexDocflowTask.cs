/*
 * Fetches a docflow for a receiving job and prepares it for later tasks. DoExecute reads the
 * account and docflow metadata from the job, requests the docflow, filters and then sorts its
 * transactions, stores the result on the job and returns it. A failure anywhere on that path is
 * logged with the metadata and account. Its HTTP status code is then extracted, and a converted
 * exception is thrown in its place. All log text is built by the message factory.
 */
using System;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Exceptions.Converting;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.CommonTools;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.Docflow.Tools.Transactions.Filter;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.Docflow.Tools.Transactions.Sorting;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks;
using TelnoVik.GARLENOR.LandaNex.Core.Tool;
using TelnoVik.GARLENOR.LandaNex.Tools.Log4Net.Loggers;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.Docflow.Tasks.Common
{
    public class GetLandaNexDocflowTask : Task
    {
        /// <summary>
        /// All seven collaborators are required; a null argument throws ArgumentNullException
        /// before any field is set.
        /// </summary>
        public GetLandaNexDocflowTask(
           [NotNull] IKELiteDocflowRequester landaNexDocflowRequester,
           [NotNull] IKELiteDocflowTransactionsSorter transactionsSorter,
           [NotNull] ITransactionsFilter transactionsFilter,
           [NotNull] IHttpStatusCodeExtractor httpStatusCodeExtractor,
           [NotNull] IDocflowSavingExceptionConverter docflowSavingExceptionConverter,
           [NotNull] ICoreLogger logger,
           [NotNull] ILogMessageFactory logMessageFactory)
        {
            if(landaNexDocflowRequester == null)
                throw new ArgumentNullException("landaNexDocflowRequester");
            if(transactionsSorter == null)
                throw new ArgumentNullException("transactionsSorter");
            if(transactionsFilter == null)
                throw new ArgumentNullException("transactionsFilter");
            if(httpStatusCodeExtractor == null)
                throw new ArgumentNullException("httpStatusCodeExtractor");
            if(docflowSavingExceptionConverter == null)
                throw new ArgumentNullException("docflowSavingExceptionConverter");
            if(logger == null)
                throw new ArgumentNullException("logger");
            if(logMessageFactory == null)
                throw new ArgumentNullException("logMessageFactory");
            this.landaNexDocflowRequester = landaNexDocflowRequester;
            this.transactionsSorter = transactionsSorter;
            this.transactionsFilter = transactionsFilter;
            this.httpStatusCodeExtractor = httpStatusCodeExtractor;
            this.docflowSavingExceptionConverter = docflowSavingExceptionConverter;
            this.logger = logger;
            this.logMessageFactory = logMessageFactory;
        }

        protected override object DoExecute(IJob job)
        {
            var docflowJob = (RequestLandaNexDocflowJobBase)job;
            var account = docflowJob.GetAccount();
            var metaData = docflowJob.DocflowMetaData;
            // The try covers the request, the filter, the sort and SetDocflow, so a failure in any
            // of them, not only in the remote request, reaches the catch below.
            try
            {
                logger.Info(CreateMessage("Staring to request docflow", metaData, account));
                var docflow = landaNexDocflowRequester.Request(account, metaData);
                // Filtering runs before sorting, so the sorter only sees transactions that
                // survived the filter; neither call returns a new docflow, so both must change the
                // docflow object itself.
                transactionsFilter.FilterIn(docflow);
                transactionsSorter.SortIn(docflow);
                // The docflow is stored on the job only after filtering and sorting, so anything
                // reading it from the job later sees the cleaned transaction list.
                docflowJob.SetDocflow(docflow);
                logger.Info(CreateMessage("Docflow requesting successfully done", metaData, account));
                return docflow;
            }
            catch(Exception exception)
            {
                // The original exception is logged here before conversion, so the log keeps it
                // even though the caller only receives the converted one.
                logger.Error(CreateMessage("Error while trying to request docflow", metaData, account), exception);
                var httpStatusCode = httpStatusCodeExtractor.ExtractFrom(exception);
                // The thrown exception is built from the original exception, the extracted status
                // code, the metadata and the account; the original is not rethrown.
                throw docflowSavingExceptionConverter.ToDocflowSavingException(exception, httpStatusCode, metaData, account);
            }
        }

        /// <summary>
        /// The metadata is passed here as a LandaNexDocflow, so it must be of that type.
        /// </summary>
        private string CreateMessage(string messagePrefix, Models.LandaNexDocflow docflow, IAccount account)
        {
            return logMessageFactory.Create(messagePrefix, docflow, account);
        }

        /// <summary>
        /// These fields are set once in the constructor and never reassigned.
        /// </summary>
        private readonly IKELiteDocflowRequester landaNexDocflowRequester;
        private readonly IKELiteDocflowTransactionsSorter transactionsSorter;
        private readonly ITransactionsFilter transactionsFilter;
        private readonly IHttpStatusCodeExtractor httpStatusCodeExtractor;
        private readonly IDocflowSavingExceptionConverter docflowSavingExceptionConverter;
        private readonly ICoreLogger logger;
        private readonly ILogMessageFactory logMessageFactory;
    }
}
