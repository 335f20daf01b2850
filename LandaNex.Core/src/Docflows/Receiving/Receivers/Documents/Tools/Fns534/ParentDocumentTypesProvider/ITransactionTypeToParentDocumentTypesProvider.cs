/*
 * Find maps a transaction type to an array of parent document Types, or returns null, as its
 * annotation allows.
 */
using System;

using JetBrains.Annotations;

// ReSharper disable InconsistentNaming

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Tools.Fns534.ParentDocumentTypesProvider
{
    public interface ITransactionTypeToParentDocumentTypesProvider
    {
        [CanBeNull]
        Type[] Find([NotNull] string transactionType);
    }
}
