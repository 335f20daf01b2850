/*
 * Parses a bad DC record's comma-separated Gfvs text into an int array, and skips entries that are
 * not integers.
 */
using System.Collections.Generic;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using LandaNex.Common.Tools.Extensions;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.BadDCs.Tools
{
    public class GfvExtractor : IGfvExtractor
    {
        public int[] ExtractGFVsFrom(IBadDCInfo badDC)
        {
            var result = new List<int>();
            // Null, empty or whitespace Gfvs yields an empty array rather than an error. For
            // example, "1,x,3" yields [1, 3].
            foreach (var gfvString in string.IsNullOrWhiteSpace(badDC.Gfvs)
                                          ? new string[0]
                                          : badDC.Gfvs.SplitRemoveEmptyEntries(","))
            {
                int gfv;
                // Entries that fail int.TryParse, such as non-numeric or out-of-range text, are
                // dropped without notice.
                if (int.TryParse(gfvString, out gfv))
                    result.Add(gfv);
            }
            return result.ToArray();
        }
    }
}
