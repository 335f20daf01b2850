namespace KE.API.TransportObjects.DocflowDescriptions
{
    /// <summary>
    /// The description of an FNS information service (ION) request docflow (v1).
    /// </summary>
    public class IonDocflowDescription
    {
        public string Recipient { get; set; }

        public string FinalRecipient { get; set; }

        public int GFV { get; set; }

        public string ServiceCode { get; set; }
    }
}
