namespace KE.API.ExternDocflowServiceV2.DocumentDescriptions
{
    /// <summary>
    /// A PFR report document: form version, correction type and period (as the service writes dates).
    /// </summary>
    public class PfrReportDocumentDescription : DocumentDescription
    {
        public int Gfv { get; set; }

        public string CorrectionType { get; set; }

        public string PeriodBegin { get; set; }

        public string PeriodEnd { get; set; }
    }
}
