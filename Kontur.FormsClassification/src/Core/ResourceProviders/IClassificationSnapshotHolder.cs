/*
 * Holds one settable classification snapshot for the code that shares the holder.
 */
namespace Kontur.FormsClassification.Core.ResourceProviders
{
    public interface IClassificationSnapshotHolder
    {
        IClassificationSnapshot Snapshot { get; set; }
    }
}
