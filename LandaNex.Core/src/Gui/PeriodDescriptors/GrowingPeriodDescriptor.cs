/*
 * Describes the span from 1 January of the period's end year up to its end; for example, an end of
 * 30.06.2020 gives "1 полугодие 2020". A null period gives an empty string.
 */
using TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Gui.PeriodDescriptors {
    public class GrowingPeriodDescriptor : IPeriodDescriptor {
        public string GetDescription(LandaNexDatePeriod period) {
            if(period == null) {
                return string.Empty;
            }
            var end = period.End;
            var yearEnd = new LandaNexDatePeriod {Begin = new System.DateTime(end.Year, 1, 1), End = end};
            return PeriodDescription.GetDescription(yearEnd);
        }
    }
}
