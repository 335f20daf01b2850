
/*
 * Declares a contract that builds a word from a root, choosing one of three suffixes by count.
 */
namespace TelnoVik.GARLENOR.LandaNex.Tools.Text
{
    public interface IWordDecliner
    {
        [NotNull]
        string GetSuitable([NotNull] string root, int subjectsCount, [NotNull] string suffixForOne, [NotNull] string suffixForTwo, [NotNull] string suffixForTen);
    }
}
