/*
 * Descriptive docflow data: a GFVs number array, the string identifiers FssId, Recipient and
 * PfrRegistrationNumber, and a list of SFR section entries.
 */
using System.Collections.Generic;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models
{
    public class LandaNexDocflowDescription
    {
        public int[] GFVs { get; set; }
        public string FssId { get; set; }
        public string Recipient { get; set; }
        public List<LandaNexDocflowSfrSectionInfo> SfrSections { get; set; }
        public string PfrRegistrationNumber { get; set; }
    }
}
