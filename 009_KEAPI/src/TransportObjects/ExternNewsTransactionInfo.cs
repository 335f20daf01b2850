namespace KE.API.TransportObjects
{
    public class ExternNewsTransactionInfo
    {
        public ExternUrn Id { get; set; }

        public string Type { get; set; }
    }
}
