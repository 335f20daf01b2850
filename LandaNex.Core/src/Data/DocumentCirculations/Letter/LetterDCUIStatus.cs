/*
 * UI status for letter circulations, tied to LetterDCStatus; it only forwards the user text and an
 * optional filter text to its generic base.
 */
using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Letter
{
    public class LetterDCUIStatus : DCUIStatusExtended<LetterDCStatus>
    {
        public LetterDCUIStatus([NotNull] string userText)
            : base(userText)
        {
        }

        public LetterDCUIStatus([NotNull] string userText, [CanBeNull] string filterText)
            : base(userText, filterText)
        {
        }
    }
}
