/*
 * Decides whether every document of a received transaction is already stored, given the set of
 * stored document ids. FssStatusUpdater uses it to filter transactions before picking the latest
 * one for status detection.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.Types;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Transactions.DocumentsExtractors;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.Docflow.Tools.Fss
{
    public class StateOfSavingDefiner : IStateOfSavingDefiner
    {
        public StateOfSavingDefiner([NotNull] IFssDocumentsExtractor fssDocumentsExtractor)
        {
            if(fssDocumentsExtractor == null)
            {
                throw new ArgumentNullException("fssDocumentsExtractor");
            }

            this.fssDocumentsExtractor = fssDocumentsExtractor;
        }

        public bool IsFullySaved(LandaNexTransaction transaction, HashSet<Guid> savedDocumentsIds)
        {
            if(transaction == null)
            {
                throw new ArgumentNullException("transaction");
            }
            if(savedDocumentsIds == null)
            {
                throw new ArgumentNullException("savedDocumentsIds");
            }
            // Report and acceptance-result transactions count as saved without their documents
            // being examined, so they always remain candidates in FssStatusUpdater.
            if(transaction.Type == TransactionType.FssReport.Report || transaction.Type == TransactionType.FssReport.AcceptanceResult)
            {
                return true;
            }

            var documents = fssDocumentsExtractor.ExtractFrom(transaction);
            if(documents == null)
            {
                return false;
            }
            // An empty extracted list passes, because All is true when there are no elements,
            // while a null list counts as not saved. Example: extracted ids {A, B} against saved
            // {A} gives false.
            return documents.All(document => savedDocumentsIds.Contains(document.Id));
        }

        private readonly IFssDocumentsExtractor fssDocumentsExtractor;
    }
}
