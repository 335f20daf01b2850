/*
 * The SfrRequisites of an OrganizationDto, holding only a signing certificate.
 */
using Kontur.LandaNex.Api.Client.V1.Common.POCOs;

namespace Kontur.LandaNex.Api.Client.V1.Organizations.POCOs
{
    public class SfrRequisites
    {
        public CertificateDto SignCertificate { get; set; }
    }
}
