/*
 * Pairs one Gfv number with the list of subsection entries filed under it.
 */
using System.Collections.Generic;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models
{
    public class LandaNexDocflowSfrSectionInfo
    {
        public int Gfv { get; set; }
        public List<LandaNexDocflowSfrSubsectionInfo> Subsections { get; set; }
    }
}
