/*
 * Get hands out the non-null IDCDataDBSnapshot that ContainsMoreRelevant checks run against.
 */
using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.DocflowsList.Services.Handlers.DCData.DBSnapshots
{
    public interface IDCDataDBSnapshotProvider
    {
        [NotNull]
        IDCDataDBSnapshot Get();
    }
}
