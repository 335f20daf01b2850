/*
 * Answers, per docflow kind, which transaction types count as critical: a yes/no test over a set
 * of types, and the set of critical types found among given document matches.
 */
using System.Collections.Generic;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.BadDCs.Tools
{
    public interface ICriticalTransactionsMap
    {
        bool HasCriticalTransaction(DCType dcType, [NotNull] IEnumerable<string> transactionTypes);

        [NotNull]
        ISet<string> GetCriticalTransactions(DCType dcType, [NotNull] ICollection<DocumentMatch> documentMatches);
    }
}
