namespace KE.API.FSprinterV3.TransportObjects
{
    /// <summary>
    /// Body of a new print task: the form to print (Fuf) and the stamps to put on it.
    /// </summary>
    public class PrintRequest
    {
        public string SenderApp { get; set; }

        public ResultType ResultType { get; set; }

        public PrintOptions Options { get; set; }

        public InputContent Fuf { get; set; }

        public string ClientInfo { get; set; }

        public StampInfoNP StampInfoNp { get; set; }

        public StampInfoKO StampInfoKo { get; set; }
    }
}
