/*
 * Finds the parent document for a statistics-report transaction type that carries a delivery
 * notification. Each mapped transaction type has an ordered list of candidate parent document
 * classes. The provider is first asked, type by type, for a document that has no delivery
 * notification yet. If none is found, the search falls back to the first candidate type present on
 * the docflow at all, notified or not.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.StatReport;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.Types;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Stat.Misc
{
    public class StatReportDCParentDocumentWithoutNotificationProvider : IStatReportDCParentDocumentWithoutNotificationProvider
    {
        public StatReportDCParentDocumentWithoutNotificationProvider([NotNull] IStatReportDCDocumentProvider statReportDcDocumentProvider)
        {
            this.statReportDcDocumentProvider = statReportDcDocumentProvider ?? throw new ArgumentNullException(nameof(statReportDcDocumentProvider));
        }

        /// <summary>
        /// Null arguments throw ArgumentNullException. A transaction type missing from the map
        /// throws ArgumentException, so only the three mapped types are accepted.
        /// </summary>
        public IDocument Find(IStatReportDC dc, string transactionType)
        {
            if(dc == null)
                throw new ArgumentNullException(nameof(dc));
            if(transactionType == null)
                throw new ArgumentNullException(nameof(transactionType));
            if(!ParentTypesMap.ContainsKey(transactionType))
                throw new ArgumentException("Транзакция '" + transactionType + "' не является транзакцией с документом ИОП", nameof(transactionType));

            var types = ParentTypesMap[transactionType];
            // Select is lazy, so the provider is queried one type at a time and stops at the first
            // non-null result. For example, with ProtocolV2Receipt, if no V2 protocol lacks a
            // notification but the docflow holds a V2 negative protocol, the fallback returns that
            // document. The method returns null when neither search finds anything.
            return types.Select(x => statReportDcDocumentProvider.FindDocumentWithNoDeliveryNotification(dc, x)).FirstOrDefault(document => document != null) ?? GetDocumentOfParentType(dc, types);
        }

        /// <summary>
        /// Returns the document for the first type, in array order, for which dc.FindDocument gives
        /// a non-null result, or null if there is none.
        /// </summary>
        private IDocument GetDocumentOfParentType(IStatReportDC dc, Type[] parentTypes)
        {
            IDocument document = null;
            foreach(var type in parentTypes)
            {
                document = dc.FindDocument(type);
                if(document != null)
                    break;
            }
            return document;
        }

        /// <summary>
        /// Array order sets the priority, because earlier types win in both the provider search and
        /// the fallback.
        /// </summary>
        private IDictionary<string, Type[]> ParentTypesMap { get; } = new Dictionary<string, Type[]>
            {
                {
                    TransactionType.StatReport.ReceiptReportCu,
                    new[]
                        {
                            typeof(StatReportDocument)
                        }
                },
                {
                    TransactionType.StatReport.ProtocolReceipt,
                    new[]
                        {
                            typeof(StatReportProtocolPositiveDocument),
                            typeof(StatReportProtocolNegativeDocument)
                        }
                },
                {
                    TransactionType.StatReport.ProtocolV2Receipt,
                    new[]
                        {
                            typeof(StatReportProtocolV2PositiveDocument),
                            typeof(StatReportProtocolV2NegativeDocument),
                            typeof(StatReportProtocolV2ConditionalPositiveDocument),
                            typeof(StatReportProtocolV2RejectDocument)
                        }
                }
            };

        private readonly IStatReportDCDocumentProvider statReportDcDocumentProvider;
    }
}
