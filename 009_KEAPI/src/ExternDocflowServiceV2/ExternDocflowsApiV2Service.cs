namespace KE.API.ExternDocflowServiceV2
{
    public class ExternDocflowsApiV2Service
    {
    }
}
