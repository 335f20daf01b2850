namespace KE.API.ExternDocflowServiceV2.DocflowDescriptions
{
    public interface IDocflowDescription
    {
    }
}
