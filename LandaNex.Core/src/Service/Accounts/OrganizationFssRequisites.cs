/*
 * Carries one organization's FSS registration number and its signing certificate, or null when
 * none is present.
 */
using TelnoVik.GARLENOR.Cryptography;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Accounts
{
    public class OrganizationFssRequisites
    {
        public string RegistrationNumber { get; set; }
        public Certificate FssCertificate { get; set; }
    }
}
