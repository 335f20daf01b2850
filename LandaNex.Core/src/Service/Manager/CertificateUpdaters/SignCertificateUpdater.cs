/*
 * Picks the account's organizations whose signing certificate the helper accepts and resolves each
 * one to its newest certificate. It packs the organization ids with those certificates into one
 * UpdateSuborgsCertsJob on the job queue. The same pairs then yield the returned infos, old
 * certificate against new. Because ToArray materializes the pairs once, GetActualCertificate runs
 * once per organization. If it throws, the exception leaves before any job is queued.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns.CertsUpdate;
using Certificate = TelnoVik.GARLENOR.Cryptography.Certificate;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Manager.CertificateUpdaters
{
    /// <summary>
    /// Renews organizations' signing certificates. The renewal itself is queued as one background
    /// job per account, so the returned infos describe pending work.
    /// </summary>
    public class SignCertificateUpdater : ICertificateUpdater
    {
        private readonly IJobQueueManager jobQueueManager;

        public SignCertificateUpdater([NotNull] IJobQueueManager jobQueueManager)
        {
            this.jobQueueManager = jobQueueManager ?? throw new ArgumentNullException(nameof(jobQueueManager));
        }

        public IList<IUpdatedCertificateInfo> UpdateCertificate(IAccount account, ICertificateUpdateHelper certificateUpdateHelper)
        {
            var orgsToUpdate = GetOrgsToUpdate(account.FnsOrganizations, certificateUpdateHelper);
            // Nothing is queued when no organization needs a new certificate.
            if (orgsToUpdate.Length == 0)
                return new List<IUpdatedCertificateInfo>();

            var orgIdsAndCertsPairs = TakeOrgIdsAndCertsFrom(orgsToUpdate);

            var job = new UpdateSuborgsCertsJob(account, orgIdsAndCertsPairs);
            // One job covers every selected organization of the account; with three organizations
            // to renew, the queue gets one job holding three pairs.
            jobQueueManager.AddJob(job);

            return CreateUpdatedCertificateInfos(orgsToUpdate);
        }

        private static List<IUpdatedCertificateInfo> CreateUpdatedCertificateInfos(KeyValuePair<IOrganization, Certificate>[] orgsToUpdate)
        {
            // The pair holds only the new certificate, so the old one is read again from
            // SignCertificate. Cast turns the concrete infos into the interface type that
            // List<IUpdatedCertificateInfo> needs.
            return orgsToUpdate.Select(pair => new UpdatedCertificateInfo(pair.Key.SignCertificate?.GetX509Certificate(), pair.Value, CertificateUsageType.Sign)).Cast<IUpdatedCertificateInfo>().ToList();
        }

        private static KeyValuePair<Guid, Certificate>[] TakeOrgIdsAndCertsFrom(KeyValuePair<IOrganization, Certificate>[] orgsToUpdate)
        {
            // The job receives organization ids rather than organization objects, each paired with
            // its new certificate.
            return orgsToUpdate.Select(pair => new KeyValuePair<Guid, Certificate>(pair.Key.Id, pair.Value)).ToArray();
        }

        private KeyValuePair<IOrganization, Certificate>[] GetOrgsToUpdate(IOrganizationsAccessor<IOrganization> organizations, ICertificateUpdateHelper certificateUpdateHelper)
        {
            // Organizations without a signing certificate pass null, which CanBeUpdated rejects,
            // so only organizations holding a replaceable certificate remain.
            return organizations.Select(o => new KeyValuePair<IOrganization, Certificate>(o, o.SignCertificate?.GetX509Certificate())).Where(p => certificateUpdateHelper.CanBeUpdated(p.Value)).Select(o => new KeyValuePair<IOrganization, Certificate>(o.Key, certificateUpdateHelper.GetActualCertificate(o.Value))).ToArray();
        }
    }
}
