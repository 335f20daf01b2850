namespace KE.API.FSprinterV3.TransportObjects
{
    /// <summary>
    /// Why a print task failed.
    /// </summary>
    public class ErrorInfo
    {
        public int HttpStatusCode { get; set; }

        public string ErrorCode { get; set; }

        public string UserMessage { get; set; }

        public string SystemMessage { get; set; }
    }
}
