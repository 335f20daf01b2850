/*
 * Lists section Gfv values from an SFR document, one entry per subsection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Formats
{
    public class SfrGfvExtractor : ISfrGfvExtractor
    {
        public List<int> Extract(LandaNexSfrDocument sfrDocument)
        {
            if (sfrDocument == null)
                throw new ArgumentNullException(nameof(sfrDocument));

            return GetSubsectionsGfvs(sfrDocument).ToList();
        }

        /// <summary>
        /// The inner loop only counts subsections: a section with three subsections yields its Gfv
        /// three times, and one with none yields nothing.
        /// </summary>
        private IEnumerable<int> GetSubsectionsGfvs(LandaNexSfrDocument sfrDocument)
        {
            foreach (var section in sfrDocument.Sections)
            {
                foreach (var subsection in section.Subsections)
                {
                    yield return section.Gfv;
                }
            }
        }
    }
}
