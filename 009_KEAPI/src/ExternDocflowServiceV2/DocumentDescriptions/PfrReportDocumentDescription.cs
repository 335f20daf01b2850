namespace KE.API.ExternDocflowServiceV2.DocumentDescriptions
{
    public class PfrReportDocumentDescription
    {
    }
}
