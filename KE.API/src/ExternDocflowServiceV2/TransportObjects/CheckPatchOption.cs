namespace KE.API.ExternDocflowServiceV2.TransportObjects
{
    /// <summary>
    /// Whether the check may amend the documents.
    /// </summary>
    public enum CheckPatchOption
    {
        Off,
        On
    }
}
