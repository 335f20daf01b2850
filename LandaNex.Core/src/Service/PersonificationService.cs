/*
 * Fills the subject details cache for one subject per call, and the overload decides where the
 * certificates come from. An organization takes the certificate held by the account. Every
 * inspection kind asks the certificates inquirer, passing the account and the inspection's
 * SubjectId, and the cache receives either the first result or all of them.
 */
using System.Linq;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects.PFR;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects.Sfr;
using TelnoVik.GARLENOR.LandaNex.Core.Tool.CertificatesInquiring;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service
{
    /// <summary>
    /// Puts a job's subjects into the subject details cache: an organization signs with its account's certificate, and
    /// an inspection's certificates are asked of the server under that account.
    /// </summary>
    public class PersonificationService : IPersonificationService
    {
        public PersonificationService([NotNull] ISubjectDetailsCacheService subjectDetailsCacheService, [NotNull] ICertificatesInquirer certificatesInquirer)
        {
            this.subjectDetailsCacheService = subjectDetailsCacheService;
            this.certificatesInquirer = certificatesInquirer;
        }

        public void UpdateDetails(IAccount account, Organization organization)
        {
            // No server call here: the organization is cached with the account's own certificate,
            // converted by GetX509Certificate.
            subjectDetailsCacheService.SetCertificate(organization, account.GetCertificate().GetX509Certificate());
        }

        public void UpdateDetails(IAccount account, Inspection inspection)
        {
            // Only the first certificate returned is kept; when there are none, FirstOrDefault
            // passes null to SetCertificate.
            subjectDetailsCacheService.SetCertificate(inspection, GetCertificates(account, inspection).FirstOrDefault());
        }

        public void UpdateDetails(IAccount account, PFRInspection pfrInspection)
        {
            // PFR and SFR inspections keep every returned certificate, in the order the inquirer
            // gave them.
            subjectDetailsCacheService.SetPfrInspectionDetails(pfrInspection, GetCertificates(account, pfrInspection));
        }

        public void UpdateDetails(IAccount account, SfrInspection sfrInspection)
        {
            subjectDetailsCacheService.SetSfrInspectionDetails(sfrInspection, GetCertificates(account, sfrInspection));
        }

        private Cryptography.Certificate[] GetCertificates(IAccount account, ISubject inspection)
        {
            // Makes one inquirer call per update and converts each result with GetX509Certificate.
            // ToArray fixes the sequence, so the cache gets an array, not a deferred query.
            return certificatesInquirer.GetInspectionCertificates(account, inspection.SubjectId).Select(x => x.GetX509Certificate()).ToArray();
        }

        private readonly ISubjectDetailsCacheService subjectDetailsCacheService;
        private readonly ICertificatesInquirer certificatesInquirer;
    }
}
