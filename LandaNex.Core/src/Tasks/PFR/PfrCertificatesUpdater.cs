/*
 * Stores a new certificate for a PFR organization inside its own session container. It then adds
 * or updates that organization in the account's PfrOrganizations collection.
 */
using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects.PFR;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Container;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NH;
using Certificate = TelnoVik.GARLENOR.Cryptography.Certificate;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.PFR
{
    public class PfrCertificatesUpdater : IPfrCertificatesUpdater
    {
        public void UpdateCertificatreInDataBase(IAccount account, IPFROrganization pfrOrganization, Certificate newCretificate)
        {
            using (var container = KEContainer.Instance.Get<ISessionContainerFactory>().GetSessionCommitedContainer(false))
            {
                var subjectManager = container.Get<IPFRSubjectManager>();
                // The organization is reloaded by id in this container's session, so the change is
                // made on an instance loaded there rather than on the caller's object.
                var pfrOrganizationPersisted = subjectManager.GetPfrOrganization(pfrOrganization.Id);
                subjectManager.ChangePfrOrganizationCertificate(pfrOrganizationPersisted, newCretificate);

                var hibernateService = container.Get<INHibernateService>();
                // The reloaded instance, not the argument, is what goes into the account's
                // collection.
                account.PfrOrganizations.AddOrUpdate(hibernateService, account, pfrOrganizationPersisted);
            }
        }
    }
}
