/*
 * Builds a registration request for an organization. One overload also takes a chief certificate,
 * which may be null; the other takes only the organization.
 */
using TelnoVik.GARLENOR.Cryptography;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport.Registration
{
    // Возможные URL'ы, начинающиеся на http://mail.services.pfrf.ru/1c/SiteRecognitionClient.asmx
    public interface IRegistrationRequestFactory
    {
        RegistrationRequest Create(Organization organization);
        RegistrationRequest Create(Organization organization, [CanBeNull] Cryptography.Certificate chiefCertificate);
    }
}
