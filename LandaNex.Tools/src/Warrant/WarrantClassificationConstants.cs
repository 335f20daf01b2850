/*
 * Groups fixed identifiers for the two warrant message kinds. Knd values are strings and Gfv
 * values are integers, and each has a plain entry and a representation entry.
 */
namespace TelnoVik.GARLENOR.LandaNex.Tools.Warrant
{
    public static class WarrantClassificationConstants
    {
        public static class Knd
        {
            public const string WarrantMessage = "1166005";
            public const string RepresentationWarrantMessage = "1167005";
        }

        public static class Gfv
        {
            public const int WarrantMessage = 1500101;
            public const int RepresentationWarrantMessage = 1500201;
        }
    }
}
