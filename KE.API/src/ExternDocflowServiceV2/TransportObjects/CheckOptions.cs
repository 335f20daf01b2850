namespace KE.API.ExternDocflowServiceV2.TransportObjects
{
    /// <summary>
    /// What a check is to do about a warrant and about patching the documents.
    /// </summary>
    public class CheckOptions
    {
        public CheckWarrantOption Warrant { get; set; }

        public CheckPatchOption Patch { get; set; }
    }
}
