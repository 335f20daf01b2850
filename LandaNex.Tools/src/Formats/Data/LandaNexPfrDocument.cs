/*
 * Flat document result with settable strings for file, form, registration, correction and
 * organization data, a numeric BunchNumber that defaults to zero and a nullable ReportingPeriod.
 */
using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data
{
    [UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
    public class LandaNexPfrDocument : LandaNexDocument
    {
        public string FileName { get; set; }

        public string FormName { get; set; }

        public int BunchNumber { get; set; }

        public LandaNexDatePeriod ReportingPeriod { get; set; }

        public string RegNumber { get; set; }

        public string CorrectionType { get; set; }

        public string FormType { get; set; }

        public string OrgName { get; set; }

        public string Inn { get; set; }

        public string Kpp { get; set; }
    }
}
