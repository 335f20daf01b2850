/*
 * Wraps the ION document circulation status enum in a user-facing status by passing the display
 * text and an optional filter text straight to the generic extended status base.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.ION;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations
{
    public class FnsIonDCUIStatus : DCUIStatusExtended<FnsIonDCStatus>
    {
        public FnsIonDCUIStatus([NotNull] string userText)
            : base(userText)
        {
        }

        public FnsIonDCUIStatus([NotNull] string userText, [CanBeNull] string filterText)
            : base(userText, filterText)
        {
        }
    }
}
