/*
 * The FssRequisites of an OrganizationDto: a registration number and a signing certificate.
 */
using Kontur.LandaNex.Api.Client.V1.Common.POCOs;

namespace Kontur.LandaNex.Api.Client.V1.Organizations.POCOs
{
    public class FssRequisites
    {
        public string RegistrationNumber { get; set; }

        public CertificateDto SignCertificate { get; set; }
    }
}
