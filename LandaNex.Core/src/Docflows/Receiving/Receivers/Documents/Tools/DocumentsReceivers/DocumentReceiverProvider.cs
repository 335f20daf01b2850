/*
 * Hands out the document receiver for a receiver type, choosing among the receivers injected at
 * construction. On first lookup, the map from type to receiver is built once under a lock. Each
 * map entry is the injected receiver whose runtime class matches exactly. A lookup that finds no
 * receiver throws instead of returning null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LandaNex.Common.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Tools.DocumentsReceivers
{
    public class DocumentReceiverProvider : IDocumentReceiverProvider
    {
        private IDictionary<DocumentReceiverType, IDocumentReceiver> map;
        private readonly IDocumentReceiver[] documentReceivers;

        public DocumentReceiverProvider([NotNull] IDocumentReceiver[] documentReceivers)
        {
            this.documentReceivers = documentReceivers ?? throw new ArgumentNullException(nameof(documentReceivers));
        }

        public IDocumentReceiver GetFor(DocumentReceiverType documentReceiverType)
        {
            // If no receiver comes back for the type, the call fails with an ArgumentException
            // whose message is just the parameter name.
            var documentReceiver = Map.GetOrDefault(documentReceiverType);

            if (documentReceiver == null)
                throw new ArgumentException(nameof(documentReceiverType));

            return documentReceiver;
        }

        private IDictionary<DocumentReceiverType, IDocumentReceiver> CreateMap()
        {
            return new Dictionary<DocumentReceiverType, IDocumentReceiver>
                {
                    {
                        DocumentReceiverType.DocumentWithAttachedSignatureReceiver,
                        Get(typeof(DocumentWithAttachedSignatureReceiver))
                    },
                    {
                        DocumentReceiverType.DocumentWithDetachedSignaturesReceiver,
                        Get(typeof(DocumentWithDetachedSignaturesReceiver))
                    }
                };
        }

        /// <summary>
        /// First throws if no injected receiver has exactly this runtime type; a subclass does not
        /// match. CreateMap asks for both classes, so building the map fails unless both are
        /// injected, even when only one type is ever requested.
        /// </summary>
        private IDocumentReceiver Get(Type type)
        {
            return documentReceivers.First(x => x.GetType() == type);
        }

        private IDictionary<DocumentReceiverType, IDocumentReceiver> Map
        {
            get
            {
                // Double-checked creation: the second null test inside the lock stops two racing
                // threads from each building a map. The lock is taken on the provider instance
                // itself.
                if (map == null)
                {
                    lock (this)
                    {
                        if (map == null)
                            map = CreateMap();
                    }
                }
                return map;
            }
        }
    }
}
