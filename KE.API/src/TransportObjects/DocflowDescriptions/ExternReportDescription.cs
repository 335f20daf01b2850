using System;

namespace KE.API.TransportObjects.DocflowDescriptions
{
    /// <summary>
    /// The description of an FNS report docflow (v1): recipient inspections, form version, period, correction.
    /// </summary>
    public class ExternReportDescription
    {
        public string Recipient { get; set; }

        public string FinalRecipient { get; set; }

        public int GFV { get; set; }

        public int CorrectionNumber { get; set; }

        public DateTime PeriodBegin { get; set; }

        public DateTime PeriodEnd { get; set; }

        public string PeriodCode { get; set; }
    }
}
