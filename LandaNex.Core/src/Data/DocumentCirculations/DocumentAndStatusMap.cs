/*
 * Holds rules that map a document to a status and a document-group name. Derived classes register
 * rules through the protected Add overloads, and FindStatusInfo applies the first rule whose
 * predicate accepts the document. The type-based, string-group and enum-group overloads all reduce
 * to one predicate-to-provider entry. Enum groups are stored under their ToString name, so an enum
 * value and the same name given as a string fall into the same group.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations
{
    public class DocumentAndStatusMap<TStatus> where TStatus : struct, IComparable
    {
        [CanBeNull]
        public StatusInfo<TStatus> FindStatusInfo(IDocument document)
        {
            // Returns null when no rule matches; DCStatusCalculator drops such nulls, so the
            // document does not affect the status.
            var statusProvider = FindStatusInfoProvider(document);
            return statusProvider == null ? null : statusProvider.GetStatus(document);
        }

        protected void Add<TDocument>(TStatus status, string documentGroup)
        {
            Add<TDocument>(new StatusInfoProvider<TStatus>(status, documentGroup));
        }

        protected void Add<TDocument>(Func<IDocument, TStatus> getStatus, string documentGroup)
        {
            Add<TDocument>(new StatusInfoProvider<TStatus>(getStatus, documentGroup));
        }

        protected void Add(Predicate<IDocument> predicate, TStatus status, string documentGroup)
        {
            Add(predicate, new StatusInfoProvider<TStatus>(status, documentGroup));
        }

        [CanBeNull]
        private StatusInfoProvider<TStatus> FindStatusInfoProvider(IDocument document)
        {
            // When several predicates accept a document, the entry the dictionary enumerates first
            // is used.
            return
                (from map in maps
                 let predicate = map.Key
                 let statusProvider = map.Value
                 where predicate(document)
                 select statusProvider)
                    .FirstOrDefault();
        }

        private void Add<TDocument>(StatusInfoProvider<TStatus> status)
        {
            Add(typeof(TDocument), status);
        }

        private void Add(Type documentType, StatusInfoProvider<TStatus> status)
        {
            // Matches the exact runtime type only, so documents of a subclass of TDocument are not
            // matched by this rule.
            Add(document => document.GetType() == documentType, status);
        }

        private void Add(Predicate<IDocument> predicate, StatusInfoProvider<TStatus> status)
        {
            // Each lambda built by the overloads above is a new delegate, so those keys stay
            // distinct. Passing the same predicate instance twice through a predicate overload
            // makes Dictionary.Add throw ArgumentException.
            maps.Add(predicate, status);
        }

        /// <summary>
        /// Используется для того, чтобы можно было в рамках одной циркуляции выбирать статус документа на основании статуса другого документа
        /// </summary>
        protected enum DocumentGroups
        {
            DateConfirmation,
            MainDocumentDeliveryNotification,
            AcceptanceResults,
            ProcessingResults,
            Ndfl2Specific,
            Response,
        }

        protected void Add<TDocument>(TStatus status, Enum documentGroup)
        {
            Add<TDocument>(new StatusInfoProvider<TStatus>(status, documentGroup.ToString()));
        }

        protected void Add(Predicate<IDocument> predicate, TStatus status, Enum documentGroup)
        {
            Add(predicate, new StatusInfoProvider<TStatus>(status, documentGroup.ToString()));
        }

        protected void Add<TDocument>(Func<IDocument, TStatus> getStatus, Enum documentGroup)
        {
            Add<TDocument>(new StatusInfoProvider<TStatus>(getStatus, documentGroup.ToString()));
        }

        protected void AddNotificationFor<TDocument>(TStatus status, Enum documentGroup) where TDocument : IDocument
        {
            // Matches any document for which IsNotificationFor<TDocument> is true, whatever that
            // document's own type is.
            Add(document => document.IsNotificationFor<TDocument>(), status, documentGroup.ToString());
        }

        private readonly Dictionary<Predicate<IDocument>, StatusInfoProvider<TStatus>> maps = new Dictionary<Predicate<IDocument>, StatusInfoProvider<TStatus>>();
    }
}
