namespace KE.API.ExternDocflowServiceV2.DocumentDescriptions
{
    /// <summary>
    /// An SFR report document: its form version.
    /// </summary>
    public class SfrReportDocumentDescription : DocumentDescription
    {
        public int Gfv { get; set; }
    }
}
