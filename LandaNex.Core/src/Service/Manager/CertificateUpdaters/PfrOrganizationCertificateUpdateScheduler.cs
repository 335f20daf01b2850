/*
 * Queues a PFRRegistrationJob for a PFR organization and a certificate. AddRegistrationRequest
 * only builds the job and passes it to IJobQueueManager.AddJob, and the registration itself is
 * done by the job, not here.
 */
using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects.PFR;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.PFR;
using RoboContainer.Infection;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Manager.CertificateUpdaters
{
    public class PfrOrganizationCertificateUpdateScheduler : IPfrOrganizationCertificateUpdateScheduler
    {
        private readonly IJobQueueManager jobQueueManager;

        [ContainerConstructor]
        public PfrOrganizationCertificateUpdateScheduler(IJobQueueManager jobQueueManager)
        {
            this.jobQueueManager = jobQueueManager;
        }

        public void AddRegistrationRequest(IPFROrganization pfrOrganization, Certificate certificate)
        {
            var job = new PFRRegistrationJob(pfrOrganization, certificate);
            // Each call adds a new job, so repeated calls for the same organization queue several
            // jobs.
            jobQueueManager.AddJob(job);
        }
    }
}
