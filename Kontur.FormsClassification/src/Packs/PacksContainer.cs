/*
 * Holds three lookups built by PacksReader: format key to pack ids, format key to pack ids of 100
 * and above, and pack id to format keys.
 */
using System.Collections.Generic;

namespace Kontur.FormsClassification.Packs
{
    internal class PacksContainer
    {
        public PacksContainer(Dictionary<int, List<int>> formats,
                    Dictionary<int, List<int>> packages, Dictionary<int, List<int>> fnsFormats)
        {
            Formats = formats;
            Packages = packages;
            FnsFormats = fnsFormats;
        }

        public Dictionary<int, List<int>> Formats { get; }
        public Dictionary<int, List<int>> FnsFormats { get; }
        public Dictionary<int, List<int>> Packages { get; }
    }
}
