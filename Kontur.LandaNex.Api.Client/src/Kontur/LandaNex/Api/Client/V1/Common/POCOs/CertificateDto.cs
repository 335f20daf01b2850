namespace Kontur.LandaNex.Api.Client.V1.Common.POCOs
{
    /// <summary>
    /// A certificate as its DER bytes (base64 in JSON).
    /// </summary>
    public class CertificateDto
    {
        public byte[] RawData { get; set; }
    }
}
