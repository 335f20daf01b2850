/*
 * Flat social-fund document result: form names, an optional reporting period and organization
 * identifiers. All are settable strings except the period, which can be null when the source had
 * none.
 */
using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data
{
    [UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
    public class LandaNexFssDocument : LandaNexDocument
    {
        public string FormName { get; set; }

        public string ShortFormName { get; set; }

        public LandaNexDatePeriod ReportingPeriod { get; set; }

        public string NumCorr { get; set; }

        public string Inn { get; set; }

        public string Ogrn { get; set; }

        public string RegNum { get; set; }

        public string DopNum { get; set; }

        public string KpsNum { get; set; }
    }
}
