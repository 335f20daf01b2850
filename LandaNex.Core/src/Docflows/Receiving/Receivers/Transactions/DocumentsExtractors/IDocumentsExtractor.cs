/*
 * ExtractFrom pulls LandaNexDocuments out of a transaction and may return null, unlike
 * ITransactionDocumentsExtractor.ExtractFrom, whose result is non-null.
 */
using System.Collections.Generic;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Transactions.DocumentsExtractors
{
    public interface IDocumentsExtractor
    {
        [CanBeNull]
        IEnumerable<LandaNexDocument> ExtractFrom([NotNull] LandaNexTransaction transaction);
    }
}
