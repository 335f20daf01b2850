namespace KE.API.ExternDocflowServiceV2.TransportObjects
{
    public enum CheckPatchOption
    {
    }
}
