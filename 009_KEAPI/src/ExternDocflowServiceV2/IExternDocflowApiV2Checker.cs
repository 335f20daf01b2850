namespace KE.API.ExternDocflowServiceV2
{
    public interface IExternDocflowApiV2Checker
    {
    }
}
