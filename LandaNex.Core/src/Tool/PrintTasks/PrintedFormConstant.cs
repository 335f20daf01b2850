/*
 * Exposes Encodings.UTF8 as the HTML content encoding for printed forms, read on each access.
 */
using System.Text;

using LandaNex.Common.Tools.Misc;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tool.PrintTasks
{
    public static class PrintedFormConstant
    {
        public static class Html
        {
            public static Encoding ContentEncoding => Encodings.UTF8;
        }
    }
}
