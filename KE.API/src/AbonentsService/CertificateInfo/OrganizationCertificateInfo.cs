/*
 * JSON shapes for an organization's certificate with its abonent, user and organization ids, plus
 * an "items" wrapper that holds a list of them. The two-argument constructor copies the three ids
 * from an AUO and derives the thumbprint and content from the certificate. The empty constructor
 * leaves every field at its default for deserialization.
 */
using System;
using System.Security.Cryptography.X509Certificates;

using Newtonsoft.Json;

namespace KE.API.AbonentsService.CertificateInfo
{
    internal class OrganizationCertificateInfo
    {
        public OrganizationCertificateInfo()
        {}

        public OrganizationCertificateInfo(AUO auo, X509Certificate certificate)
        {
            Abonent = auo.Abonent;
            User = auo.User;
            Organization = auo.Org;
            // GetCertHashString gives the certificate's SHA-1 hash as a hex string.
            CertThumbprint = certificate.GetCertHashString();
            // The DER bytes are Base64-encoded so the content travels as a JSON string.
            CertContentData = Convert.ToBase64String(certificate.GetRawCertData());
        }

        [JsonProperty(PropertyName = "abonent-id")]
        public Guid Abonent { get; set; }

        [JsonProperty(PropertyName = "user-id")]
        public Guid User { get; set; }

        [JsonProperty(PropertyName = "organization-id")]
        public Guid Organization { get; set; }

        [JsonProperty(PropertyName = "thumbprint")]
        public string CertThumbprint { get; set; }

        [JsonProperty(PropertyName = "content-data")]
        public string CertContentData { get; set; }
    }

        internal class OrganizationCertificateInfoCollection
        {
                [JsonProperty(PropertyName = "items")]
        public System.Collections.Generic.List<OrganizationCertificateInfo> Items { get; set; }
        }
}
