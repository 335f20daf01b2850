/*
 * Immutable pairing of a bunch descriptor and its file with the group type and key computed for
 * them; PfrBunchGroup compares these values to decide which items may share a group.
 */
using TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport.PfrBunchesGrouping
{
    public class PfrBunchGroupItem : IPfrBunchGroupItem
    {
        public PfrBunchGroupItem([NotNull] IPfrBunchDescriptorWithFile bunchDescriptorWithFile, PfrBunchGroupType groupType, string groupKey)
        {
            GroupType = groupType;
            GroupKey = groupKey;
            BunchDescriptorWithFile = bunchDescriptorWithFile;
        }

        public string GroupKey { get; private set; }
        public PfrBunchGroupType GroupType { get; private set; }
        public IPfrBunchDescriptorWithFile BunchDescriptorWithFile { get; private set; }
    }
}
