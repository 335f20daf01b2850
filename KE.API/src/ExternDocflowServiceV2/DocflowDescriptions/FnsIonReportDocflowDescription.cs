namespace KE.API.ExternDocflowServiceV2.DocflowDescriptions
{
    /// <summary>
    /// The core only reads and resends transactions of these docflows through the v2 service, so the description
    /// carries nothing yet.
    /// </summary>
    public class FnsIonReportDocflowDescription : IDocflowDescription
    {
    }
}
