/*
 * Maps each FNS 534 ION receipt transaction type to the document types that receipt can
 * acknowledge; the base class Find reads the map. Four transaction types are mapped. For the
 * acceptance-result receipt, positive is listed before negative, and the parent finder tries the
 * types in that order.
 */
using System.Collections.Generic;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Base;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.ION;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.Types;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Tools.Fns534.ParentDocumentTypesProvider
{
    public class Fns534IonTransactionTypeToParentDocumentTypesProvider : TransactionTypeToParentDocumentTypesProviderBase
    {
        /// <summary>
        /// The initializer builds the dictionary once per instance. String keys use the default
        /// comparer, so they match exactly and case-sensitively, and a duplicate key would throw at
        /// construction.
        /// </summary>
        protected override IDictionary<string, System.Type[]> TransactionTypeToParentDocumentTypeMap { get; } = new Dictionary<string, System.Type[]>
            {
                {
                    TransactionType.Fns534Ion.ReceiptRequestCu, new[]
                    {
                        typeof(FnsIonRequestDocument)
                    }
                },
                {
                    TransactionType.Fns534Ion.ReceiptDateConfirmationAbonent, new[]
                    {
                        typeof(DateConfirmationDocument)
                    }
                },
                {
                    TransactionType.Fns534Ion.ReceiptAcceptanceResultAbonent, new[]
                    {
                        typeof(AcceptanceResultPositiveDocument),
                        typeof(AcceptanceResultNegativeDocument)
                    }
                },
                {
                    TransactionType.Fns534Ion.ReceiptResponseAbonent, new[]
                    {
                        typeof(FnsIonResponseDocument)
                    }
                }
            };
    }
}
