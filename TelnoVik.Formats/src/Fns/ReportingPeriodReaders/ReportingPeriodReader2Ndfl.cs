/*
 * Reuses the F4 reader with another year requisite and no period-code requisite, so Read skips
 * period parsing and builds the period from the year with code 34.
 */
using Kontur.FormsClassification.Core;

namespace TelnoVik.Formats.Fns.ReportingPeriodReaders
{
    public class ReportingPeriodReader2Ndfl : ReportingPeriodReaderF4
    {
        public ReportingPeriodReader2Ndfl()
        {
            reportingPeriodCode = 34;
        }

        protected override string YearAttributeName { get { return "СвРекв@ОтчетГод"; } }

        protected override string PeriodCodeAttributeName { get { return null; } }
    }
}
