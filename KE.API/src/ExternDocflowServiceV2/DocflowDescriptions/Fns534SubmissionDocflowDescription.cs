using System;

namespace KE.API.ExternDocflowServiceV2.DocflowDescriptions
{
    /// <summary>
    /// An FNS submission (documents on demand) docflow: form version, recipient inspections and period.
    /// </summary>
    public class Fns534SubmissionDocflowDescription : IDocflowDescription
    {
        public int Gfv { get; set; }

        public string Recipient { get; set; }

        public string FinalRecipient { get; set; }

        public DateTime PeriodBegin { get; set; }

        public DateTime PeriodEnd { get; set; }
    }
}
