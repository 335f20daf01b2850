namespace KE.API.TransportObjects
{
    /// <summary>
    /// A signature of a transaction's document, its content inline.
    /// </summary>
    public class ExternSignature
    {
        public ExternUuid Id { get; set; }

        public ExternSignerEnum SignerType { get; set; }

        public byte[] Data { get; set; }
    }
}
