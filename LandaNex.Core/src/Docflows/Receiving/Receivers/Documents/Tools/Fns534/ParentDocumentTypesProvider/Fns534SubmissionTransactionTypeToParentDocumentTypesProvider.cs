/*
 * Maps each of three FNS 534 submission receipt transaction types to the document types that
 * receipt can acknowledge; the base class Find reads the map. If this map and another provider's
 * map hold the same key string, the provider earlier in the parent finder's array wins.
 */
using System.Collections.Generic;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Base;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Submission.Documents;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.Types;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Tools.Fns534.ParentDocumentTypesProvider
{
    public class Fns534SubmissionTransactionTypeToParentDocumentTypesProvider : TransactionTypeToParentDocumentTypesProviderBase
    {
        /// <summary>
        /// Positive comes before negative here too, so the parent finder prefers a positive result
        /// document when both exist.
        /// </summary>
        protected override IDictionary<string, System.Type[]> TransactionTypeToParentDocumentTypeMap { get; } = new Dictionary<string, System.Type[]>
            {
                {
                    TransactionType.Fns534Submission.ReceiptSubmissionCu, new[]
                    {
                        typeof(Fns534SubmissionDocument)
                    }
                },
                {
                    TransactionType.Fns534Submission.ReceiptDateConfirmationAbonent, new[]
                    {
                        typeof(DateConfirmationDocument)
                    }
                },
                {
                    TransactionType.Fns534Submission.ReceiptAcceptanceResultAbonent, new[]
                    {
                        typeof(AcceptanceResultPositiveDocument),
                        typeof(AcceptanceResultNegativeDocument)
                    }
                }
            };
    }
}
