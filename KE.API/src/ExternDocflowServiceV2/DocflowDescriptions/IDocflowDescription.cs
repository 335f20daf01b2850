namespace KE.API.ExternDocflowServiceV2.DocflowDescriptions
{
    /// <summary>
    /// What the service is to know about a docflow being sent; each kind of docflow has its own.
    /// </summary>
    public interface IDocflowDescription
    {
    }
}
