/*
 * One document section with its own numeric Gfv, a short form name and a nullable list of
 * subsections.
 */
using System.Collections.Generic;
using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data
{
    [UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
    public class LandaNexSfrDocumentSection
    {
        public int Gfv { get; set; }

        public string ShortFormName { get; set; }

        public List<LandaNexSfrDocumentSubsection> Subsections { get; set; }
    }
}
