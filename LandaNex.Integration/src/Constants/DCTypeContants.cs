/*
 * String tags for four kinds of DC: Fns, Pfr, Letter and Ion. The class name is spelled Contants,
 * and references must use that spelling.
 */
using System.Runtime.InteropServices;

namespace TelnoVik.GARLENOR.LandaNex.Integration.Constants
{
    [ComVisible(false)]
    public static class DCTypeContants
    {
        public const string Fns = "Fns";
        public const string Pfr = "Pfr";
        public const string Letter = "Letter";
        public const string Ion = "Ion";
    }
}
