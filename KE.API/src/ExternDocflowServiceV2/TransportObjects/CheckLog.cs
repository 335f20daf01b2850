namespace KE.API.ExternDocflowServiceV2.TransportObjects
{
    /// <summary>
    /// A record of a check protocol: "error" or "warning", the message and where in the document.
    /// </summary>
    public class CheckLog
    {
        public string Level { get; set; }

        public string Message { get; set; }

        public string Source { get; set; }
    }
}
