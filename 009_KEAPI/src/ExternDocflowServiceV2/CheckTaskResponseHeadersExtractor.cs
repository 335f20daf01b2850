namespace KE.API.ExternDocflowServiceV2
{
    public class CheckTaskResponseHeadersExtractor
    {
    }
}
