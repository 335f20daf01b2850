/*
 * Sets an FSS document circulation's status from the docflow received for it. Update first
 * collects the ids of documents already stored in the circulation and keeps only the transactions
 * whose documents are all among them. It ranks those with the comparer built for the docflow type
 * and takes the last one. The detector turns that transaction's type into a status, which is
 * written through the FSS manager. All four collaborators arrive through the constructor and are
 * never replaced.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fss;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.Docflow.Tools.Transactions.Sorting;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager.Fss;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.Docflow.Tools.Fss
{
    public class FssStatusUpdater : IFssStatusUpdater
    {
        public FssStatusUpdater(
            [NotNull] IKELiteDocflowTransactionsComparerFactory transactionsComparerFactory,
            [NotNull] IStateOfSavingDefiner stateOfSavingDefiner, [NotNull] IFssDCStatusDetector fssDCStatusDetector,
            [NotNull] IFssManager fssManager)
        {
            if(transactionsComparerFactory == null)
            {
                throw new ArgumentNullException("transactionsComparerFactory");
            }
            if(stateOfSavingDefiner == null)
            {
                throw new ArgumentNullException("stateOfSavingDefiner");
            }
            if(fssDCStatusDetector == null)
            {
                throw new ArgumentNullException("fssDCStatusDetector");
            }
            if(fssManager == null)
            {
                throw new ArgumentNullException("fssManager");
            }

            this.transactionsComparerFactory = transactionsComparerFactory;
            this.stateOfSavingDefiner = stateOfSavingDefiner;
            this.fssDCStatusDetector = fssDCStatusDetector;
            this.fssManager = fssManager;
        }

        public void Update(IFssDC fssDc, LandaNexDocflow docflow)
        {
            if(fssDc == null)
            {
                throw new ArgumentNullException("fssDc");
            }
            if(docflow == null)
            {
                throw new ArgumentNullException("docflow");
            }

            var idsOfSavedDocuments = GetSavedDocumentsIds(fssDc);
            // Ranking uses the per-type order table first and creation date only to break ties, so
            // a later transaction of a lower rank never wins. Example with ranks as in
            // FssReportTransactionsComparer: saved Report (1), AcceptanceResult (3) and
            // ProcessingResultPositive (4) give ProcessingResultPositive, hence Processed. If two
            // rank-4 results are saved, the one created later decides.
            var lastFullySavedTransaction = docflow.Transactions
                                                   .Where(transaction => stateOfSavingDefiner.IsFullySaved(transaction, idsOfSavedDocuments))
                                                   .OrderBy(transaction => transaction, transactionsComparerFactory.Create(docflow.Type))
                                                   .ThenBy(transaction => transaction.CreationDate)
                                                   .LastOrDefault();
            // This happens when the docflow has no transactions or none passes the saving check;
            // ChangeStatus is then not called.
            if(lastFullySavedTransaction == null)
            {
                throw new ApplicationException("Не удалось найти ни одной полностью сохраненной транзакции при определении статуса документооборота.");
            }
            // If the detector does not know the chosen transaction's type, Detect throws, so
            // Update fails before any status change.
            var fssDCStatus = fssDCStatusDetector.Detect(lastFullySavedTransaction.Type);

            fssManager.ChangeStatus(fssDc, fssDCStatus);
        }

        /// <summary>
        /// Builds the set once, so each per-transaction check in Update is a hash lookup; duplicate
        /// ids collapse into one entry.
        /// </summary>
        private static HashSet<Guid> GetSavedDocumentsIds(IFssDC fssDc)
        {
            var ids = new HashSet<Guid>();
            foreach(var document in fssDc.GetDocuments())
            {
                ids.Add(document.Id);
            }
            return ids;
        }

        private readonly IKELiteDocflowTransactionsComparerFactory transactionsComparerFactory;
        private readonly IStateOfSavingDefiner stateOfSavingDefiner;
        private readonly IFssDCStatusDetector fssDCStatusDetector;
        private readonly IFssManager fssManager;
    }
}
