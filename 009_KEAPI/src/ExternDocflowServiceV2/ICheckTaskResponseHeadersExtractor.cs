namespace KE.API.ExternDocflowServiceV2
{
    public interface ICheckTaskResponseHeadersExtractor
    {
    }
}
