namespace KE.API.ExternDocflowServiceV2.TransportObjects
{
    public class CheckTask
    {
    }
}
