/*
 * Supplies the base provider with a fixed table from Fns534 report receipt transaction types to
 * the document types that may be their parent. The subclass only overrides the map property, so
 * any lookup logic stays in the base class. Three of the four entries list one or more concrete
 * document classes, and the caller decides among them.
 */
using System.Collections.Generic;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Base;
using TelnoVik.GARLENOR.LandaNex.Core.Data.MNSReport;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.Types;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Tools.Fns534.ParentDocumentTypesProvider
{
    /// <summary>
    /// Maps report receipt transaction types to candidate parent document types. The finder handles
    /// the ReceiptReportCu entry before it consults any map.
    /// </summary>
    public class Fns534ReportTransactionTypeToParentDocumentTypesProvider : TransactionTypeToParentDocumentTypesProviderBase
    {
        /// <summary>
        /// Each instance builds this map once, through the property initializer. A key may list
        /// several types when the parent can be any of them: a processing result receipt fits a
        /// positive or negative result, and an acceptance result receipt fits three types. The
        /// collection initializer calls Add for each entry, so a repeated key throws an
        /// ArgumentException when the provider is constructed.
        /// </summary>
        protected override IDictionary<string, System.Type[]> TransactionTypeToParentDocumentTypeMap { get; } = new Dictionary<string, System.Type[]>
            {
                {
                    TransactionType.Fns534Report.ReceiptReportCu, new[]
                    {
                        typeof(Report)
                    }
                },
                {
                    TransactionType.Fns534Report.ReceiptDateConfirmationAbonent, new[]
                    {
                        typeof(DateConfirmationDocument)
                    }
                },
                {
                    TransactionType.Fns534Report.ReceiptProcessingResultAbonent, new[]
                    {
                        typeof(ProcessingResultPositiveDocument),
                        typeof(ProcessingResultNegativeDocument)
                    }
                },
                {
                    TransactionType.Fns534Report.ReceiptAcceptanceResultAbonent, new[]
                    {
                        typeof(AcceptanceResultPositiveDocument),
                        typeof(AcceptanceResultNegativeDocument),
                        typeof(AcceptanceResult2NdflProtocolDocument)
                    }
                }
            };
    }
}
