/*
 * Flags for where a document is shown. All is int.MaxValue, so it sets every bit except the sign
 * bit.
 */
using System;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations
{
    [Flags]
    public enum DocumentDisplayRegion
    {
        None = 0,
        DCList = 1,
        Export = 2,
        PrintDCs = 4,
        All = int.MaxValue
    }
}
