/*
 * Extends the subject manager with SFR-specific operations. It can replace or clear an
 * organization's SFR certificate. It can also fetch an SFR inspection by id, creating and saving
 * one with an empty title when none exists.
 */
using System;
using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects.Sfr;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NH;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Manager
{
    public class SfrSubjectManager : SubjectManager, ISfrSubjectManager
    {
        public SfrSubjectManager(INHibernateService hibernateService, IQueryManager queryManager, ICertificateManager certificateManager)
            : base(hibernateService, queryManager)
        {
            this.certificateManager = certificateManager ?? throw new ArgumentNullException(nameof(certificateManager));
        }

        public void ChangeSfrOrganizationCertificate(IOrganization organization, Certificate sfrCertificate)
        {
            if (organization == null)
                throw new ArgumentNullException(nameof(organization));
            if (sfrCertificate != null)
            {
                // The certificate is registered with the certificate manager before the
                // organization's copy is made; a null certificate clears the field and registers
                // nothing.
                certificateManager.AddCertificateIfNotExists(sfrCertificate, false);
                // Wraps the cryptography certificate in the data-layer Certificate type that the
                // organization stores.
                organization.SfrCertificate = new Data.Certificate(sfrCertificate);
            }
            else organization.SfrCertificate = null;
            // Both branches end by saving the organization, including the cleared case.
            Save(organization);
        }

        public SfrInspection FindOrCreateSfrInspection(string inspectionId)
        {
            if (inspectionId == null)
                throw new ArgumentNullException(nameof(inspectionId));
            var sfrInspection = Find<SfrInspection>(inspectionId);
            // A missing inspection is created and saved at once, so later calls with the same id
            // find it instead of creating another.
            return sfrInspection ?? CreateSfrInspection(inspectionId, string.Empty);
        }

        private SfrInspection CreateSfrInspection(string inspectionId, string title)
        {
            var sfrInspection = new SfrInspection(inspectionId, title);
            Save(sfrInspection);
            return sfrInspection;
        }

        private readonly ICertificateManager certificateManager;
    }
}
