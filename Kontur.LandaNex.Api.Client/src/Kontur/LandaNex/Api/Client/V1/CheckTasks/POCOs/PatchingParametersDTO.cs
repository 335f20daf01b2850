namespace Kontur.LandaNex.Api.Client.V1.CheckTasks.POCOs
{
    /// <summary>
    /// How the server may mend the documents before the check.
    /// </summary>
    public class PatchingParametersDTO
    {
        public bool FnsPatchSigner { get; set; }
    }
}
