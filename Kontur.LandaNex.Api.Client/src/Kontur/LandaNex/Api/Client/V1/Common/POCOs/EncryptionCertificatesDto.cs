/*
 * The answer to the certificates request: a list of encryption certificates.
 */
namespace Kontur.LandaNex.Api.Client.V1.Common.POCOs
{
    public class EncryptionCertificatesDto
    {
        public EncryptionCertificateDto[] Certificates { get; set; }
    }
}
