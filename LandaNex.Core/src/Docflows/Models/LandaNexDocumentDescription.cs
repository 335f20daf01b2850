/*
 * Gives a document's Gfv number, reporting period and correction type string.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models
{
    public class LandaNexDocumentDescription
    {
        public int Gfv { get; set; }
        public LandaNexDatePeriod ReportingPeriod { get; set; }
        public string CorrectionType { get; set; }
    }
}
