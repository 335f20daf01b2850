/*
 * Returns an empty string for a null period and otherwise exactly what
 * PeriodDescription.GetDescription produces.
 */
using TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Gui.PeriodDescriptors {
    public class StandartPeriodDescriptor : IPeriodDescriptor {
        public string GetDescription(LandaNexDatePeriod period) {
            if(period == null) {
                return string.Empty;
            }
            return PeriodDescription.GetDescription(period);
        }
    }
}
