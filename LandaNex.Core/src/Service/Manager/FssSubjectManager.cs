/*
 * Sets an organization's FSS registration number and certificate, then saves the organization
 * through the inherited SubjectManager.Save.
 */
using System;

using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NH;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Manager
{
    public class FssSubjectManager : SubjectManager, IFssSubjectManager
    {
        private readonly ICertificateManager certificateManager;

        public FssSubjectManager(INHibernateService hibernateService, IQueryManager queryManager, ICertificateManager certificateManager)
            : base(hibernateService, queryManager)
        {
            this.certificateManager = certificateManager;
        }

        public void UpdateOrganizationFssInformation(IOrganization organization, string fssRegNumber, Certificate fssCertificate)
        {
            if (organization == null)
            {
                throw new ArgumentNullException(nameof(organization));
            }

            // A non-null certificate is first registered with certificateManager and then wrapped
            // in Data.Certificate. A null certificate clears the organization's FSS certificate.
            if (fssCertificate != null)
            {
                certificateManager.AddCertificateIfNotExists(fssCertificate, false);
                organization.FssCertificate = new Data.Certificate(fssCertificate);
            }
            else
            {
                organization.FssCertificate = null;
            }

            // An empty string is stored as null, so the number is either meaningful or null.
            organization.FssRegNumber = String.IsNullOrEmpty(fssRegNumber) ? null : fssRegNumber;

            Save(organization);
        }
    }
}
