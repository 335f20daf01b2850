namespace KE.API.ExternDocflowServiceV2
{
    public interface IApiDocflowService<TDescription>
    {
    }
}
