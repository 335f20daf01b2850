/*
 * Turns dotted version strings into integer arrays and compares them segment by segment, returning
 * -1, 0 or 1.
 */
using System;
using System.Linq;

namespace Kontur.Forms.LegacyPropertiesCollectors.Highlander.BL.Tools.ReportProperties.PropertiesCollector.Helpers
{
    public static class F4Version
    {
        public static int[] Parse(string version)
        {
            // Empty segments are dropped and non-numeric ones become 0, so "1..x.3" gives [1, 0,
            // 3].
            var segments = version.Split(new[] {'.'}, StringSplitOptions.RemoveEmptyEntries);
            return segments.Select(x =>
                {
                    int result;
                    return int.TryParse(x, out result) ? result : 0;
                }).ToArray();
        }

        public static int Compare(int[] a, int[] b)
        {
            var min = Math.Min(a.Length, b.Length);
            for(var i = 0; i < min; i++)
            {
                if(a[i] < b[i])
                    return -1;
                if(a[i]>b[i])
                    return 1;
            }
            // Extra segments in the longer array count only if they are nonzero, so [1,2] equals
            // [1,2,0] but is less than [1,2,0,1].
            if(a.Length<b.Length)
            {
                for(var i=min;i<b.Length;i++)
                    if(b[i]!=0)
                        return -1;
            }
            else if(a.Length>b.Length)
            {
                for(var i=min;i<a.Length;i++)
                    if(a[i]!=0)
                        return 1;
            }
            return 0;
        }
    }
}
