namespace KE.API.ExternDocflowServiceV2.DocflowDescriptions
{
    public class SfrReportDocflowDescription
    {
    }
}
