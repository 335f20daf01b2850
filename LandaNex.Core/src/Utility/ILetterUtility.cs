/*
 * Creates a letter document circulation from letter data. The result is never null.
 */
using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Letter;

namespace TelnoVik.GARLENOR.LandaNex.Core.Utility
{
    public interface ILetterUtility
    {
        [NotNull]
        LetterDCBase CreateLetterDC(ILetterData letterData);
    }
}
