/*
 * Declares reading, creating and updating organizations and their signing certificates. Reads list
 * all organizations or those of one account, get one by id, or find one by account plus id or by
 * an InnKppInnFl string. Create and update each come in a short form taking only OrganizationInfo,
 * and a long form that also takes optional stat info and Fss and Sfr requisites. Certificate
 * updates work either on one organization or on a list, with a Guid-keyed certificate map and an
 * account certificate.
 */
using System;
using System.Collections.Generic;

using JetBrains.Annotations;

using KE.API.AbonentsService.Organizatons;
using KE.API.AbonentsService.OrganizationStatInfo;

using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Accounts;
using Certificate = TelnoVik.GARLENOR.Cryptography.Certificate;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Manager
{

    public interface IOrganizationsManager
    {
        [NotNull] List<IOrganization> GetOrganizations();

        [NotNull] List<IOrganization> GetOrganizations(Guid accountId);

        [NotNull] Organization GetOrganization(Guid id);

        /// <summary>
        /// Annotated NotNull, so callers may use the result without a null check.
        /// </summary>
        [NotNull] Organization FindOrganization(Guid accountId, Guid organizationId);

        [CanBeNull] Organization FindOrganizationByInnKppInnFl([NotNull] string innKppInnFl);

        [NotNull]
        Organization CreateOrganization([NotNull] IAccount account,
                                        [NotNull] OrganizationInfo organizationInformation);

        void UpdateOrganization([NotNull] IOrganization organization,
                                [NotNull] OrganizationInfo organizationInformation);

        [NotNull]
        Organization CreateOrganization([NotNull] IAccount account,
                                        [NotNull] OrganizationInfo organizationInformation,
                                        [CanBeNull] OrganizationStatInfo organizationStatInfo,
                                        [CanBeNull] OrganizationFssRequisites fssRequisites,
                                        [CanBeNull] OrganizationSfrRequisites sfrRequisites);

        void UpdateOrganization([NotNull] IOrganization organization,
                                [NotNull] OrganizationInfo organizationInformation,
                                [CanBeNull] OrganizationStatInfo organizationStatInfo,
                                [CanBeNull] OrganizationFssRequisites fssRequisites,
                                [CanBeNull] OrganizationSfrRequisites sfrRequisites);

        bool UpdateOrganizationSignCertificate([NotNull] IOrganization organization, [CanBeNull] Certificate signCertificate);

        /// <summary>
        /// Takes the organizations, a Guid-keyed map of their signing certificates and a required
        /// account certificate in one call.
        /// </summary>
        void UpdateAllOrganizationsSignCertificates([NotNull] IList<IOrganization> organizations,
                                                    [NotNull] IDictionary<Guid, Certificate> signCertificates,
                                                    [NotNull] Certificate accountCertificate);
    }
}
