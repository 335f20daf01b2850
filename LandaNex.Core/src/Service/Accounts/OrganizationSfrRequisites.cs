/*
 * Carries one organization's SFR signing certificate, or null when absent.
 */
using TelnoVik.GARLENOR.Cryptography;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Accounts
{
    public class OrganizationSfrRequisites
    {
        public Certificate SfrCertificate { get; set; }
    }
}
