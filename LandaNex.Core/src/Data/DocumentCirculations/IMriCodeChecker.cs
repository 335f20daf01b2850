/*
 * Checks a non-null mriCode for a document against an ifnsCode and a settingCode, either of which
 * may be null.
 */
using TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations
{
    public interface IMriCodeChecker
    {
        void CheckMriCode([CanBeNull] string ifnsCode, [NotNull] string mriCode, [CanBeNull] string settingCode, [NotNull] LandaNexDocument document);
    }
}
