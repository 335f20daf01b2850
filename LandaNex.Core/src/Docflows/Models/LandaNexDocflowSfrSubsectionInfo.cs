/*
 * Describes one subsection by accounting and correction periods, both LandaNexDatePeriod, plus a
 * correction type and number kept as strings.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models
{
    public class LandaNexDocflowSfrSubsectionInfo
    {
        public LandaNexDatePeriod AccountingPeriod { get; set; }

        public LandaNexDatePeriod CorrectionPeriod { get; set; }

        public string CorrectionType { get; set; }

        public string CorrectionNumber { get; set; }
    }
}
