/*
 * Exposes PeriodDescription.GetDescription through IPeriodDescriptionProvider, returning its text
 * for the given begin and end.
 */
using System;

namespace TelnoVik.GARLENOR.LandaNex.Core.Gui.PeriodDescriptors {
    public class PeriodDescriptionProvider : IPeriodDescriptionProvider {
        #region IPeriodDescriptionProvider Members
        public string GetFor(DateTime begin, DateTime end) {
            return PeriodDescription.GetDescription(begin, end);
        }
        #endregion
    }
}
