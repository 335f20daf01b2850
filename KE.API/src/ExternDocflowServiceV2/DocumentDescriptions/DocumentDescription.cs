namespace KE.API.ExternDocflowServiceV2.DocumentDescriptions
{
    /// <summary>
    /// What the service is to know about one document of a docflow; its kind depends on the docflow.
    /// </summary>
    public class DocumentDescription
    {
    }
}
