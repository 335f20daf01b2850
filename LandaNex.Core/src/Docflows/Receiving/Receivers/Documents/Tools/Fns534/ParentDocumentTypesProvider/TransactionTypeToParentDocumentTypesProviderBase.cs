/*
 * Base for transaction-type lookups: subclasses supply the map, and Find rejects a null type and
 * returns the mapped document types. The parent finder treats a null result as no match and moves
 * on to the next provider.
 */
using System;
using System.Collections.Generic;
using LandaNex.Common.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Tools.Fns534.ParentDocumentTypesProvider
{
    public abstract class TransactionTypeToParentDocumentTypesProviderBase : ITransactionTypeToParentDocumentTypesProvider
    {
        public System.Type[] Find(string transactionType)
        {
            if (transactionType == null)
                throw new ArgumentNullException(nameof(transactionType));

            return TransactionTypeToParentDocumentTypeMap.GetOrDefault(transactionType);
        }

        protected abstract IDictionary<string, System.Type[]> TransactionTypeToParentDocumentTypeMap { get; }
    }
}
