/*
 * Loads pairs of document circulation id and transaction text through a subclass-provided SQL
 * query. Each text is parsed with the supplied delegate, and the results are grouped by id in
 * memory. Init must run before GetTransactions and GetDCIds, which only read that dictionary.
 */
using System.Collections.Generic;
using System;
using NHibernate;
using NHibernate.Loader.Custom;
using NHibernate.Type;
using TelnoVik.GARLENOR.LandaNex.Core.Service;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NH;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.RequestLog
{
    public abstract class TransactionSelector<TTransaction> : ITransactionSelector<TTransaction>
    {
        /// <summary>
        /// An id mapped to an empty list means rows existed for it but none parsed to a non-default
        /// value.
        /// </summary>
        private readonly Dictionary<Guid, List<TTransaction>> transactions = new Dictionary<Guid, List<TTransaction>>();
        private readonly Func<string, TTransaction> parseTransaction;

        protected TransactionSelector(Func<string, TTransaction> parseTransaction)
        {
            this.parseTransaction = parseTransaction;
        }

        /// <summary>
        /// The query must return string columns named dcId and transactionValue, matching the
        /// scalar returns in Init.
        /// </summary>
        protected abstract string SqlRequest { get; }

        /// <summary>
        /// Each call adds to the existing dictionary, so calling Init twice duplicates
        /// transactions.
        /// </summary>
        public void Init(INHibernateService hibernateService)
        {
            var requestResult = hibernateService.ExecuteSqlQuery(SqlRequest,
                                                                    new[]
                                                                        {
                                                                            new ScalarReturn(NHibernateUtil.String, "dcId"),
                                                                            new ScalarReturn(NHibernateUtil.String, "transactionValue")
                                                                        });
            foreach (object[] data in requestResult)
            {
                // Guid(string) throws FormatException when the text is not in a GUID format.
                var dcId = new Guid((string)data[0]);
                var transactionValue = (string) data[1];
                var transaction = parseTransaction(transactionValue);
                if (!transactions.ContainsKey(dcId))
                {
                    transactions.Add(dcId, new List<TTransaction>());
                }
                // A result equal to default is dropped, but the id is already registered, so
                // GetDCIds still lists it.
                if (! Equals(transaction, default(TTransaction)))
                {
                    transactions[dcId].Add(transaction);
                }
            }
        }

        [NotNull]
        public IList<TTransaction> GetTransactions(Guid dcId)
        {
            // An unknown id gets a new empty list. A known id returns the stored list itself, so a
            // caller's changes show up in later calls.
            if (! transactions.ContainsKey(dcId))
            {
                return new List<TTransaction>();
            }
            return transactions[dcId];
        }

        public List<Guid> GetDCIds()
        {
            // Returns a copy of the keys, so changing the result does not affect the dictionary.
            return new List<Guid>(transactions.Keys);
        }
    }
}
