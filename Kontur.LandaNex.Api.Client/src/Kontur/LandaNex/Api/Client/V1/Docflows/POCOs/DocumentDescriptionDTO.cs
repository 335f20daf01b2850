/*
 * The description of a DocumentDTO. The period bounds are nullable, and Gfv is a string here.
 */
using System;

namespace Kontur.LandaNex.Api.Client.V1.Docflows.POCOs
{
    public class DocumentDescriptionDTO
    {
        public string Gfv { get; set; }

        public string CorrectionType { get; set; }

        public DateTime? PeriodBegin { get; set; }

        public DateTime? PeriodEnd { get; set; }
    }
}
