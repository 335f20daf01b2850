/*
 * Flat document result with form names, a file name, Okpo, a nullable reporting period and a
 * numeric PeriodCode that defaults to zero.
 */
using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data
{
    [UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
    public class LandaNexStatDocument : LandaNexDocument
    {
        public string FormName { get; set; }

        public string ShortFormName { get; set; }

        public int PeriodCode { get; set; }

        public LandaNexDatePeriod ReportingPeriod { get; set; }

        public string Okpo { get; set; }

        public string FileName { get; set; }
    }
}
