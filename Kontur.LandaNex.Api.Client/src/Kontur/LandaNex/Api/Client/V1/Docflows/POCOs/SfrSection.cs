/*
 * One section of DocflowDescriptionDTO.SfrSections. Every date is nullable, while Gfv is a plain
 * int that defaults to zero when it is absent from the JSON.
 */
using System;

namespace Kontur.LandaNex.Api.Client.V1.Docflows.POCOs
{
    public class SfrSection
    {
        public int Gfv { get; set; }

        public DateTime? PeriodBegin { get; set; }

        public DateTime? PeriodEnd { get; set; }

        public DateTime? CorrectionPeriodBegin { get; set; }

        public DateTime? CorrectionPeriodEnd { get; set; }

        public string CorrectionNumber { get; set; }

        public string CorrectionType { get; set; }
    }
}
