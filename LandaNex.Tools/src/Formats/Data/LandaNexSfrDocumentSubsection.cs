/*
 * Subsection data: accounting and correction periods, either of which may be null, plus a
 * correction type and number kept as strings.
 */
using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data
{
    [UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
    public class LandaNexSfrDocumentSubsection
    {
        public LandaNexDatePeriod AccountingPeriod { get; set; }

        public LandaNexDatePeriod CorrectionPeriod { get; set; }

        public string CorrectionType { get; set; }

        public string CorrectionNumber { get; set; }
    }
}
