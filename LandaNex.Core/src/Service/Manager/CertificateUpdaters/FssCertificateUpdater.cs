/*
 * Replaces the FSS certificate of each organization in an account with the actual certificate from
 * the helper, and persists the change inside a committed session container. Organizations without
 * an FSS certificate, or whose certificate the helper will not update, are skipped. A failure
 * while updating one organization is logged, is left out of the returned list, and does not stop
 * the others. UpdateOrganization reloads the organization by Id and takes the registration number
 * from the new certificate only when fssValidator matches it to the organization's GetInnKpp.
 * Otherwise, or when that number is empty, it keeps the stored FssRegNumber.
 */
using System;
using System.Collections.Generic;
using log4net;
using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Container;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NH;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager.Fss;
using TelnoVik.GARLENOR.LandaNex.Tools.Certificate.Helpers;
using RoboContainer.Infection;
using Certificate = TelnoVik.GARLENOR.Cryptography.Certificate;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Manager.CertificateUpdaters
{
    public class FssCertificateUpdater : ICertificateUpdater
    {
        [ContainerConstructor]
        public FssCertificateUpdater([NotNull] ISessionContainerFactory containerFactory, [NotNull] IFssValidator fssValidator, [NotNull] ICertificateHelper certificateHelper)
        {
            this.containerFactory = containerFactory ?? throw new ArgumentNullException(nameof(containerFactory));
            this.fssValidator = fssValidator ?? throw new ArgumentNullException(nameof(fssValidator));
            this.certificateHelper = certificateHelper ?? throw new ArgumentNullException(nameof(certificateHelper));
        }

        public IList<IUpdatedCertificateInfo> UpdateCertificate(IAccount account, ICertificateUpdateHelper certificateUpdateHelper)
        {
            if (account == null)
                throw new ArgumentNullException(nameof(account));
            if (certificateUpdateHelper == null)
                throw new ArgumentNullException(nameof(certificateUpdateHelper));

            var updatedCertificates = new List<IUpdatedCertificateInfo>();
            var organizationsWithFssCertificate = account.FnsOrganizations.GetAll();
	        foreach (var organization in organizationsWithFssCertificate)
	        {
				if (organization.FssCertificate == null)
					continue;
	            
				// The conversion and the CanBeUpdated check sit outside the try block, so an
				// exception from them ends the whole call rather than just this organization.
				var certificate = organization.FssCertificate.GetX509Certificate();
	            if (!certificateUpdateHelper.CanBeUpdated(certificate)) continue;
	            try
	            {
	            	var actualCertificate = certificateUpdateHelper.GetActualCertificate(certificate);

	                UpdateOrganization(account, organization, actualCertificate);

	                // The swap is recorded only after UpdateOrganization returns without throwing.
	                updatedCertificates.Add(new UpdatedCertificateInfo(certificate, actualCertificate, CertificateUsageType.Fss));
	            }
	            catch (Exception ex)
	            {
	                log.Error($"Ошибка при обновлении сертификата ФСС для организации {organization} УЗ {account}.", ex);
	            }
	        }
	        return updatedCertificates;
        }

        private void UpdateOrganization(IAccount account, IOrganization organization, Certificate actualCertificate)
        {
            // All three services are taken from this container, which is disposed at the end of
            // the block.
            using (var container = containerFactory.GetSessionCommitedContainer(false))
            {
                var organizationsManager = container.Get<IOrganizationsManager>();
                var fssSubjectManager = container.Get<IFssSubjectManager>();
                var hibernateService = container.Get<INHibernateService>();

	            // The passed-in organization supplies only its Id, its GetInnKpp value and the
	            // fallback FssRegNumber, and the changes go to the reloaded instance.
	            var actualOrganization = organizationsManager.GetOrganization(organization.Id);

	            string fssRegNumber = null;
	            if (fssValidator.FssCertificateMatchInn(actualCertificate, organization.GetInnKpp()))
	            	fssRegNumber = certificateHelper.FindFssRegNumber(actualCertificate);

	            // An empty result from FindFssRegNumber falls back the same way as a failed INN
	            // match.
	            if (string.IsNullOrEmpty(fssRegNumber))
            		fssRegNumber = organization.FssRegNumber;

	            fssSubjectManager.UpdateOrganizationFssInformation(actualOrganization, fssRegNumber, actualCertificate);

                // The reloaded organization is written back into the account's organization
                // collection.
                account.FnsOrganizations.AddOrUpdate(hibernateService, account, actualOrganization);
            }
        }

        private static readonly ILog log = LogManager.GetLogger("");
        private readonly ISessionContainerFactory containerFactory;
        private readonly IFssValidator fssValidator;
        private readonly ICertificateHelper certificateHelper;
    }
}
