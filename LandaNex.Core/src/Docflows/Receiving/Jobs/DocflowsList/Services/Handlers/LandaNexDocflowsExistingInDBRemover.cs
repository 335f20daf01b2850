/*
 * Drops docflows for which the database snapshot already holds a more relevant record.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.DocflowsList.Services.Handlers.DCData.DBSnapshots;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.DocflowsList.Services.Handlers
{
    public class LandaNexDocflowsExistingInDBRemover : IKELiteDocflowsExistingInDBRemover
    {
        public LandaNexDocflowsExistingInDBRemover(
            [NotNull] IDCDataDBSnapshotProvider dbSnapshotProvider)
        {
            this.dbSnapshotProvider = dbSnapshotProvider ?? throw new ArgumentNullException(nameof(dbSnapshotProvider));
        }

        public IEnumerable<LandaNexDocflow> RemoveLessRelevantFrom(IEnumerable<LandaNexDocflow> docflowsList)
        {
            if(docflowsList == null)
                throw new ArgumentNullException(nameof(docflowsList));
            // The snapshot is fetched once, when this method is called.
            var dbSnapshot = dbSnapshotProvider.Get();
            // Where is deferred. Filtering happens only when the result is enumerated, and every
            // item is checked against that same snapshot.
            return docflowsList.Where(x => !dbSnapshot.ContainsMoreRelevant(x));
        }

        private readonly IDCDataDBSnapshotProvider dbSnapshotProvider;
    }
}
