/*
 * Certificate entry whose raw bytes XmlSerializer writes as base64 text.
 */
namespace KE.API.AbonentsService.CertificateInfo
{
    public class CertificateInfo
    {
        public byte[] Content { get; set; }
    }
}
