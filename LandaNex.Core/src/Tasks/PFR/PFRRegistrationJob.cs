/*
 * A one-session job, bound to the organization's account, that carries the PFR organization and
 * its chief's current certificate. PFRRegistrationTask is its main task and the only task type it
 * yields.
 */
using System.Collections.Generic;
using KE.API;
using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects.PFR;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.PFR
{
    public class PFRRegistrationJob : Job, IPFRRegistrationJob
    {
        public PFRRegistrationJob([NotNull] IPFROrganization pfrOrganization, [CanBeNull] Certificate chiefActualCertificate)
            : base(JobType.jtOneSession, pfrOrganization.Account)
        {
            PfrOrganization = pfrOrganization;
            ChiefActualCertificate = chiefActualCertificate;
        }

        public IPFROrganization PfrOrganization { get; private set; }
        public Certificate ChiefActualCertificate { get; private set; }

        public override string Text()
        {
            return "Обновление сертификата организации для ПФР (" + PfrOrganization.Title + ").";
        }

        public override bool IsMainTask(ITask task)
        {
            return task is PFRRegistrationTask;
        }

        public override bool EqualsJob(IJob job)
        {
            if (!base.EqualsJob(job))
                return false;
            // Two jobs match only when base equality holds and both point to the very same
            // organization object. Another instance for the same organization does not match, and
            // the certificate is never compared.
            return job is PFRRegistrationJob && ReferenceEquals(PfrOrganization, ((PFRRegistrationJob)job).PfrOrganization);
        }

        protected override IEnumerable<System.Type> GetTaskTypesInternal()
        {
            yield return typeof(PFRRegistrationTask);
        }
    }
}
