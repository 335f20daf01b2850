/*
 * Max of two snapshot values. y may be null, but x and the result may not.
 */
using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.DocflowsList.Services.Handlers.DCData.DBSnapshots
{
    public interface IDCDataDBSnapshotValueComparer
    {
        [NotNull]
        DCDataDBSnapshotValue Max([NotNull] DCDataDBSnapshotValue x, [CanBeNull] DCDataDBSnapshotValue y);
    }
}
