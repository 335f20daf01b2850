/*
 * Finds the receiver that saves a document of a given type. The type-to-receiver map is merged
 * from all injected map creators on first use and then reused for every later lookup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LandaNex.Common.Tools.Extensions;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Transactions.ReceiversMapCreators;
using TelnoVik.GARLENOR.LandaNex.Tools;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Transactions
{
    public class LandaNexDocumentReceiverSelector : IKELiteDocumentReceiverSelector
    {
        public LandaNexDocumentReceiverSelector([NotNull] IKELiteDocumentReceiversMapCreator[] mapCreators, [NotNull] IDictionaryTools dictionaryTools)
        {
            this.mapCreators = mapCreators ?? throw new ArgumentNullException(nameof(mapCreators));
            this.dictionaryTools = dictionaryTools ?? throw new ArgumentNullException(nameof(dictionaryTools));
        }

        public IKELiteDocumentReceiver SelectFor(string documentType)
        {
            if(documentType == null)
                throw new ArgumentNullException(nameof(documentType));
            // An unknown type is an error here: a null receiver becomes an ArgumentException whose
            // message says that saving of that document type is not supported.
            var receiver = Map.GetOrDefault(documentType);
            if(receiver == null)
                throw new ArgumentException($"Сохранение документа '{documentType}' не поддерживается", nameof(documentType));
            return receiver;
        }

        private IDictionary<string, IKELiteDocumentReceiver> CreateMap()
        {
            var maps = mapCreators.Select(x => x.CreateMap());
            return dictionaryTools.Merge(maps);
        }

        private IDictionary<string, IKELiteDocumentReceiver> Map
        {
            get
            {
                // Double-checked locking: the outer check skips the lock once the map exists. The
                // inner check lets only one thread build the map when several threads arrive
                // before it is set.
                if(map == null)
                    lock(lockObject)
                    {
                        if(map == null)
                            map = CreateMap();
                    }
                return map;
            }
        }

        /// <summary>
        /// Null until the first lookup; after that it is set once by the Map getter.
        /// </summary>
        private IDictionary<string, IKELiteDocumentReceiver> map;
        private readonly IKELiteDocumentReceiversMapCreator[] mapCreators;
        private readonly IDictionaryTools dictionaryTools;
        private readonly object lockObject = new object();
    }
}
