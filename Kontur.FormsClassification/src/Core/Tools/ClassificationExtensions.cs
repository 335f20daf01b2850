/*
 * Shortcuts that look up a form by its version number in the classification and pass it to the
 * form-level helpers for themes, regions and version; GetFormRegions also hands the classification
 * itself to its helper.
 */
using Kontur.FormsClassification.Tools;

namespace Kontur.FormsClassification.Core.Tools
{
    public static class ClassificationExtensions
    {
        public static string[] GetCandyFormThemes(this IClassification classification, int gfv)
        {
            var form = classification.GetForm(gfv);
            return form.GetCandyFormThemes();
        }

        public static int[] GetFormRegions(this IClassification classification, int gfv)
        {
            var form = classification.GetForm(gfv);
            return form.GetFormRegions(classification);
        }

        public static string GetFormVersion(this IClassification classification, int gfv)
        {
            var form = classification.GetForm(gfv);
            return form.GetFormVersion();
        }
    }
}
