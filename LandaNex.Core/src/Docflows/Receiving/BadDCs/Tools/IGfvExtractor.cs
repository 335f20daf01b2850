/*
 * Pulls the GFV numbers out of a bad docflow record and returns them as a non-null int array.
 */
using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.BadDCs.Tools
{
    public interface IGfvExtractor
    {
        [NotNull]
        int[] ExtractGFVsFrom([NotNull] IBadDCInfo badDC);
    }
}
