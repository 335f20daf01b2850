/*
 * Collects the IDs of the documents in all of a docflow's transactions into a set, so an ID
 * repeated across transactions appears once. A null docflow or transaction list yields an empty
 * set, and null document entries are skipped.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;

namespace TelnoVik.GARLENOR.LandaNex.Core.Metrics.DCs.Receiving
{
    public class DocumentIdsExtractor : IDocumentIdsExtractor
    {
        public HashSet<Guid> ExtractFrom(LandaNexDocflow docflow)
        {
            if (docflow?.Transactions == null)
                return new HashSet<Guid>();
            return new HashSet<Guid>(docflow.Transactions.SelectMany(x => x.Documents)
                                            .Where(x => x != null)
                                            .Select(x => x.Id));
        }
    }
}
