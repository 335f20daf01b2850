/*
 * ExtractFrom returns a transaction's documents as a non-null sequence, so callers can enumerate
 * it without a null check.
 */
using System.Collections.Generic;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Transactions
{
    public interface ITransactionDocumentsExtractor
    {
        [NotNull]
        IEnumerable<LandaNexDocument> ExtractFrom([NotNull] LandaNexTransaction transaction);
    }
}
