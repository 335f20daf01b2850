/*
 * One bunch within a grouping: its group key, its group type, and its descriptor paired with its
 * file.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport.PfrBunchesGrouping
{
    public interface IPfrBunchGroupItem
    {
        string GroupKey { get; }

        PfrBunchGroupType GroupType { get; }

        IPfrBunchDescriptorWithFile BunchDescriptorWithFile { get; }
    }
}
