namespace KE.API.ExternDocflowServiceV2.TransportObjects
{
    /// <summary>
    /// The sender's certificate for a check: its thumbprint and, when given, its content.
    /// </summary>
    public class CertificateInfo
    {
        public CertificateInfo(string thumbprint, byte[] content = null)
        {
            Thumbprint = thumbprint;
            Content = content;
        }

        public string Thumbprint { get; }

        public byte[] Content { get; }
    }
}
