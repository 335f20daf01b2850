/*
 * Picks a docflow's main transaction: the first transaction whose type equals the type given by
 * the main transaction type resolver, or the first transaction in the list if none matches.
 */
using System;
using System.Linq;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.Types;
using TelnoVik.GARLENOR.LandaNex.Tools.EnumDescription;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.Docflow.Tools
{
    public class TransactionProvider : ITransactionProvider
    {
        public TransactionProvider([NotNull] IKELiteDocflowMainTransactionTypeResolver mainTransactionTypeResolver)
        {
            this.mainTransactionTypeResolver = mainTransactionTypeResolver ?? throw new ArgumentNullException(nameof(mainTransactionTypeResolver));
        }

        public LandaNexTransaction GetMainOrFirst(LandaNexDocflow docflow)
        {
            if (docflow == null)
                throw new ArgumentNullException(nameof(docflow));
            var mainTransactionType = mainTransactionTypeResolver.ResolveFor(docflow);
            // For example, with main type Report and transactions [X, Report, Report], the
            // transaction at index 1 is returned; with no Report, X at index 0 is returned. The
            // fallback needs at least one transaction.
            return docflow.Transactions.FirstOrDefault(x => x.Type == mainTransactionType)
                ?? docflow.Transactions[0];
        }

        private readonly IKELiteDocflowMainTransactionTypeResolver mainTransactionTypeResolver;
    }
}
