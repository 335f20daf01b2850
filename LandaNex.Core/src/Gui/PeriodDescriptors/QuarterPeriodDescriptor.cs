/*
 * Lists quarter numbers per year for quarter-aligned ranges and passes every other range to
 * PeriodDescription. A range qualifies when it starts on day 1 of a quarter's first month and ends
 * on the last day of a quarter's last month.
 */
using System.Collections.Generic;
using System.Text;
using TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Gui.PeriodDescriptors {
    public class QuarterPeriodDescriptor : IPeriodDescriptor {
        public string GetDescription(LandaNexDatePeriod period) {
            if(period == null) {
                return string.Empty;
            }
            // The last test holds only on a month's last day: 31.03 gives April both ways, while
            // 15.03 gives April against March.
            if(period.Begin.Day != 1 || period.Begin.Month % 3 != 1 || period.End.Month % 3 != 0 || period.End.AddMonths(1).Month != period.End.AddDays(1).Month) {
                return PeriodDescription.GetDescription(period);
            }
            var result = new Dictionary<int, StringBuilder>();
            // For example, 01.04.2019–31.03.2020 yields "2, 3, 4 квартал 2019, 1 квартал 2020". A
            // range whose begin is not before its end yields an empty string.
            for(var begin = period.Begin; begin < period.End; begin = begin.AddMonths(3)) {
                var year = begin.Year;
                var quarter = begin.Month/3 + 1;
                if(!result.ContainsKey(year)) {
                    result.Add(year, new StringBuilder());
                }
                result[year].Append(string.Format(", {0}", quarter));
            }
            var output = new StringBuilder();
            foreach(var pair in result) {
                output.Append(string.Format(", {0} квартал {1}", pair.Value.Remove(0, 2), pair.Key));
            }
            if(output.Length >= 2) {
                output.Remove(0, 2);
            }
            return output.ToString();
        }
    }
}
