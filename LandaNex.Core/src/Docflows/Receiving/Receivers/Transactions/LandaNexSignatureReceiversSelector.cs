/*
 * Finds the signature receiver for a transaction type, using a map merged once from all injected
 * map creators and cached for later calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LandaNex.Common.Tools.Extensions;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Signatures;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Transactions.ReceiversMapCreators;
using TelnoVik.GARLENOR.LandaNex.Tools;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Transactions
{
    public class LandaNexSignatureReceiversSelector : IKELiteSignatureReceiversSelector
    {
        public LandaNexSignatureReceiversSelector([NotNull] IKELiteSignaturesReceiversMapCreator[] mapCreators, [NotNull] IDictionaryTools dictionaryTools)
        {
            this.mapCreators = mapCreators ?? throw new ArgumentNullException(nameof(mapCreators));
            this.dictionaryTools = dictionaryTools ?? throw new ArgumentNullException(nameof(dictionaryTools));
        }

        public IKELiteSignatureReceiver SelectFor(string transactionType)
        {
            if(transactionType == null)
                throw new ArgumentNullException(nameof(transactionType));
            // Unlike the document selector, an unknown transaction type is not an error here.
            // Whatever GetOrDefault yields for a missing key is returned without an exception, so
            // the caller must handle that result.
            return Map.GetOrDefault(transactionType);
        }

        private IDictionary<string, IKELiteSignatureReceiver> CreateMap()
        {
            var maps = mapCreators.Select(x => x.CreateMap());
            return dictionaryTools.Merge(maps);
        }

        private IDictionary<string, IKELiteSignatureReceiver> Map
        {
            get
            {
                // Built lazily under the lock with a second check inside, so the map creators run
                // only once even when several threads call SelectFor at the same time.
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
        /// Stays null until the first SelectFor call.
        /// </summary>
        private IDictionary<string, IKELiteSignatureReceiver> map;

        private readonly IKELiteSignaturesReceiversMapCreator[] mapCreators;
        private readonly IDictionaryTools dictionaryTools;
        private readonly object lockObject = new object();
    }
}
