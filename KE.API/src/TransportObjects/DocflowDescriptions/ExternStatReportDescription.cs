using System;

namespace KE.API.TransportObjects.DocflowDescriptions
{
    /// <summary>
    /// The description of a statistics report docflow (v1).
    /// </summary>
    public class ExternStatReportDescription
    {
        public string Recipient { get; set; }

        public int GFV { get; set; }

        public DateTime PeriodBegin { get; set; }

        public DateTime PeriodEnd { get; set; }

        public int PeriodCode { get; set; }

        public string OKPO { get; set; }
    }
}
