/*
 * Registers a PFR organization's new certificate in two steps. First it sends the organization's
 * PFR requisites, rebuilt around the job's chief certificate, to the server through the
 * organizations API client. Then it stores the certificate locally through
 * IPfrCertificatesUpdater. The job must implement IPFRRegistrationJob, and the task always returns
 * null.
 */
using System;
using Kontur.LandaNex.Api.Client.V1.Organizations.POCOs;
using KE.API;
using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects.PFR;
using TelnoVik.GARLENOR.LandaNex.Core.Service.LandaNexApi;
using TelnoVik.GARLENOR.LandaNex.Core.Service.LandaNexApi.Organizations;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.PFR
{
    internal class PFRRegistrationTask : Task
    {
        public PFRRegistrationTask(
            [NotNull] IPFRSubjectManager subjectManager,
            [NotNull] IPfrCertificatesUpdater pfrCertificatesUpdater,
            [NotNull] IPfrRequisitesFactory pfrRequisitesFactory,
            [NotNull] IKELiteApiClientFactory landaNexApiClientFactory)
        {
            // Each dependency throws ArgumentNullException when null.
            this.subjectManager = subjectManager ?? throw new ArgumentNullException(nameof(subjectManager));
            this.pfrCertificatesUpdater = pfrCertificatesUpdater ?? throw new ArgumentNullException(nameof(pfrCertificatesUpdater));
            this.pfrRequisitesFactory = pfrRequisitesFactory ?? throw new ArgumentNullException(nameof(pfrRequisitesFactory));
            this.landaNexApiClientFactory = landaNexApiClientFactory ?? throw new ArgumentNullException(nameof(landaNexApiClientFactory));
        }

        protected override object DoExecute(IJob job)
        {
            // The same account is used both to create the API client and for the local certificate
            // update.
            var account = job.GetAccount();

            var pfrRegistrationJob = (IPFRRegistrationJob)job;
            // The server update comes first; if it throws, the database update below is never
            // reached.
            SendNewPfrRequisitesToServer(pfrRegistrationJob, account);

            pfrCertificatesUpdater.UpdateCertificatreInDataBase(account, pfrRegistrationJob.PfrOrganization, pfrRegistrationJob.ChiefActualCertificate);

            return null;
        }

        private void SendNewPfrRequisitesToServer(IPFRRegistrationJob pfrRegistrationJob, IAccount account)
        {
            var organizationsClient = landaNexApiClientFactory.CreateFor(account).V1.OrganizationsClient;
            // The organization is reloaded by id, so UpfrCode, RegNumbers and OrganizationId come
            // from the subject manager rather than from the instance held by the job.
            var pfrOrganization = subjectManager.GetPfrOrganization(pfrRegistrationJob.PfrOrganization.Id);
            var newPfrRequisites = pfrRequisitesFactory.Create(pfrOrganization.UpfrCode, pfrOrganization.RegNumbers, pfrRegistrationJob.ChiefActualCertificate);
            // Only PfrRequisites is set on the DTO passed to ChangeOrganization.
            var organization = new OrganizationDto
                {
                    PfrRequisites = newPfrRequisites
                };
            // The change is addressed by the account key and the organization's OrganizationId.
            organizationsClient.ChangeOrganization(account.GetAccountKey(), pfrOrganization.OrganizationId, organization);
        }

        private readonly IPFRSubjectManager subjectManager;
        private readonly IPfrCertificatesUpdater pfrCertificatesUpdater;
        private readonly IPfrRequisitesFactory pfrRequisitesFactory;
        private readonly IKELiteApiClientFactory landaNexApiClientFactory;
    }
}
