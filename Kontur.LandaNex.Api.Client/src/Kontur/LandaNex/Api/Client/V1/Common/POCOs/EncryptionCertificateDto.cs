/*
 * An encryption certificate's raw bytes, base64 in JSON, together with its kind.
 */
namespace Kontur.LandaNex.Api.Client.V1.Common.POCOs
{
    public class EncryptionCertificateDto
    {
        public EncryptionCertificateType Type { get; set; }

        public byte[] RawData { get; set; }
    }
}
