/*
 * Reads, creates and updates Organization records through NHibernate and keeps their signing
 * certificates in step. Lookups are built as DbExpression trees. Lists run through
 * hibernateService, while single-record searches run through queryManager together with a message
 * for the case of several matches. The constructor chain makes one CertificateManager and shares
 * it with the FSS and SFR subject managers, so all three use the same instance. The five-argument
 * Create and Update save the organization first and then hand the FSS and SFR parts to those
 * managers, which can save it again.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using JetBrains.Annotations;

using KE.API.AbonentsService.Organizatons;
using KE.API.AbonentsService.OrganizationStatInfo;

using log4net;

using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Accounts;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NH;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NHibernateTools;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;
using Certificate = TelnoVik.GARLENOR.Cryptography.Certificate;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Manager
{
    public class OrganizationsManager : IOrganizationsManager
    {
        /// <summary>
        /// Builds a new CertificateManager from the same service and query manager, and passes it
        /// on.
        /// </summary>
        public OrganizationsManager([NotNull] INHibernateService hibernateService, [NotNull] IQueryManager queryManager)
            : this(hibernateService, queryManager, new CertificateManager(hibernateService, queryManager))
        {
        }

        /// <summary>
        /// Passes the one certificateManager instance to this object and to both subject managers.
        /// </summary>
        private OrganizationsManager(
            [NotNull] INHibernateService hibernateService,
            [NotNull] IQueryManager queryManager,
            [NotNull] ICertificateManager certificateManager)
            : this(
                hibernateService,
                queryManager,
                certificateManager,
                new FssSubjectManager(hibernateService, queryManager, certificateManager),
                new SfrSubjectManager(hibernateService, queryManager, certificateManager))
        {
        }

        /// <summary>
        /// Every dependency is required; a null argument throws ArgumentNullException naming it.
        /// </summary>
        public OrganizationsManager(
            [NotNull] INHibernateService hibernateService,
            [NotNull] IQueryManager queryManager,
            [NotNull] ICertificateManager certificateManager,
            [NotNull] IFssSubjectManager fssSubjectManager,
            [NotNull] ISfrSubjectManager sfrSubjectManager)
        {
            this.hibernateService = hibernateService ?? throw new ArgumentNullException(nameof(hibernateService));
            this.queryManager = queryManager ?? throw new ArgumentNullException(nameof(queryManager));
            this.certificateManager = certificateManager ?? throw new ArgumentNullException(nameof(certificateManager));
            this.fssSubjectManager = fssSubjectManager ?? throw new ArgumentNullException(nameof(fssSubjectManager));
            this.sfrSubjectManager = sfrSubjectManager ?? throw new ArgumentNullException(nameof(sfrSubjectManager));
        }

        public List<IOrganization> GetOrganizations()
        {
            // Passing Organization as both types restricts rows to the Organization class, with no
            // other filter.
            return this.GetOrganizations(DbExpression.ClassRestrictionExpression(typeof(Organization), typeof(Organization)));
        }

        public List<IOrganization> GetOrganizations(Guid accountId)
        {
            // Account filter and class filter are combined with And.
            var accountIdRestriction = DbExpression.FieldExpression(Organization.AccountIdField, SqlOperator.Equal, accountId);
            var classRestiction = DbExpression.ClassRestrictionExpression(typeof(Organization), typeof(Organization));
            return this.GetOrganizations(DbExpression.LogicExpression(LogicOperator.And, accountIdRestriction, classRestiction));
        }

        public Organization GetOrganization(Guid id)
        {
            return hibernateService.Get<Organization>(id);
        }

        /// <summary>
        /// All three conditions must hold. The formatted duplicateMessage is handed to
        /// queryManager.SingleOrDefault for the case where more than one row matches.
        /// </summary>
        public Organization FindOrganization(Guid accountId, Guid organizationId)
        {
            var classRestriction = DbExpression.ClassRestrictionExpression(typeof(Organization), typeof(Organization));
            var accountIdRestriction = DbExpression.FieldExpression(Organization.AccountIdField, SqlOperator.Equal, accountId);
            var organizationIdRestriction = DbExpression.FieldExpression(Organization.OrgIdField, SqlOperator.Equal, organizationId);
            var whereExpression = DbExpression.LogicExpression(LogicOperator.And, classRestriction, accountIdRestriction, organizationIdRestriction);
            var duplicateMessage = string.Format("Найдено более одной организации с organizationId = '{0}' для accountId = '{1}'.", organizationId, accountId);
            return this.SingleOrDefaultOrganization(whereExpression, duplicateMessage);
        }

        public Organization FindOrganizationByInnKppInnFl(string innKppInnFl)
        {
            if (innKppInnFl == null)
            {
                throw new ArgumentNullException(nameof(innKppInnFl));
            }

            // The filter uses only the InnKppInnFl field, with no class restriction, unlike
            // FindOrganization.
            var whereExpression = DbExpression.FieldExpression(Organization.InnKppInnFlField, SqlOperator.Equal, innKppInnFl);
            var duplicateMessage = "Найдено более одной организации с ИНН-КПП-ИННФЛ: " + innKppInnFl + ".";
            return this.SingleOrDefaultOrganization(whereExpression, duplicateMessage);
        }

        /// <summary>
        /// Only account and organizationInformation are null-checked. new Guid(string) throws
        /// FormatException when Id is not a valid GUID string.
        /// </summary>
        public Organization CreateOrganization(IAccount account, OrganizationInfo organizationInformation)
        {
            if (account == null)
            {
                throw new ArgumentNullException(nameof(account));
            }
            if (organizationInformation == null)
            {
                throw new ArgumentNullException(nameof(organizationInformation));
            }
            var details = organizationInformation.Details;
            // OKPO and TOGS come from Details.OrganizationStatRequisites; when that object is
            // null, both are passed as null.
            var organization = new Organization(account, new Guid(organizationInformation.Id), details.InnKppInnFl, details.Inn, details.Kpp, details.FullName, details.OrganizationStatRequisites?.Okpo, details.OrganizationStatRequisites?.Togs);
            hibernateService.Save(organization);
            return organization;
        }

        /// <summary>
        /// Applies the same field mapping as CreateOrganization to an existing entity, then saves
        /// it.
        /// </summary>
        public void UpdateOrganization(IOrganization organization, OrganizationInfo organizationInformation)
        {
            if (organization == null)
            {
                throw new ArgumentNullException(nameof(organization));
            }
            if (organizationInformation == null)
            {
                throw new ArgumentNullException(nameof(organizationInformation));
            }
            var details = organizationInformation.Details;
            organization.Update(new Guid(organizationInformation.Id), details.InnKppInnFl, details.Inn, details.Kpp, details.FullName, details.OrganizationStatRequisites?.Okpo, details.OrganizationStatRequisites?.Togs);

            hibernateService.Save(organization);
        }

        /// <summary>
        /// Unlike the two-argument overload, there are no null checks, and OKPO/TOGS come from the
        /// separate organizationStatInfo argument. The organization is saved before the FSS and SFR
        /// updates run.
        /// </summary>
        public Organization CreateOrganization(IAccount account, OrganizationInfo organizationInformation, OrganizationStatInfo organizationStatInfo, OrganizationFssRequisites fssRequisites, OrganizationSfrRequisites sfrRequisites)
        {
            var details = organizationInformation.Details;
            var organization = new Organization(account, new Guid(organizationInformation.Id), details.InnKppInnFl, details.Inn, details.Kpp, details.FullName, organizationStatInfo?.Okpo, organizationStatInfo?.Togs);
            hibernateService.Save(organization);

            // Null requisites leave the FSS data untouched. Non-null requisites with a null
            // certificate clear the FSS certificate, as FssSubjectManager shows.
            if (fssRequisites != null)
            {
                this.fssSubjectManager.UpdateOrganizationFssInformation(organization, fssRequisites.RegistrationNumber, fssRequisites.FssCertificate);
            }

            if (sfrRequisites != null)
            {
                this.sfrSubjectManager.ChangeSfrOrganizationCertificate(organization, sfrRequisites.SfrCertificate);
            }

            return organization;
        }

        /// <summary>
        /// Same order as the five-argument CreateOrganization: update the fields, save, then apply
        /// the FSS and SFR requisites when present.
        /// </summary>
        public void UpdateOrganization(IOrganization organization, OrganizationInfo organizationInformation, OrganizationStatInfo organizationStatInfo, OrganizationFssRequisites fssRequisites, OrganizationSfrRequisites sfrRequisites)
        {
            var details = organizationInformation.Details;
            organization.Update(new Guid(organizationInformation.Id), details.InnKppInnFl, details.Inn, details.Kpp, details.FullName, organizationStatInfo?.Okpo, organizationStatInfo?.Togs);
            hibernateService.Save(organization);

            if (fssRequisites != null)
            {
                this.fssSubjectManager.UpdateOrganizationFssInformation(organization, fssRequisites.RegistrationNumber, fssRequisites.FssCertificate);
            }

            if (sfrRequisites != null)
            {
                this.sfrSubjectManager.ChangeSfrOrganizationCertificate(organization, sfrRequisites.SfrCertificate);
            }
        }

        /// <summary>
        ///     Обновляет подписывающий сертификат организации.
        /// </summary>
        /// <param name="organization">Организация для обновления подписывающего сертификата.</param>
        /// <param name="signCertificate">Подписывающий сертификат организации. Может быть null, что означает, что подписывающий сертификат не задан.</param>
        /// <returns>
        ///     True если организация обновлена, иначе false.
        /// </returns>
        public bool UpdateOrganizationSignCertificate(IOrganization organization, Certificate signCertificate)
        {
            // A null certificate is allowed and means the signing certificate is cleared.
            if (organization == null)
            {
                throw new ArgumentNullException(nameof(organization));
            }
            if (signCertificate != null)
            {
                // Registered before the comparison, so the certificate is stored even when the
                // organization's certificate does not change.
                certificateManager.AddCertificateIfNotExists(signCertificate, false);
            }
            var kelCert = signCertificate != null ? new Data.Certificate(signCertificate) : null;
            // Static Equals handles nulls. For example, if both the current and the new
            // certificate are null, it returns false and no save happens.
            if (Equals(organization.SignCertificate, kelCert))
            {
                return false;
            }
            organization.SignCertificate = kelCert;
            this.hibernateService.Save(organization);
            return true;
        }

        /// <summary>
        ///     Обновляет подписывающие сертификаты всех организаций.
        /// </summary>
        /// <param name="organizations">Организации для обновления подписывающих сертификатов.</param>
        /// <param name="signCertificates">
        ///     Подписывающие сертификаты организаций в формате "организация - подписывающий сертификат организации (может быть null)".
        ///     В случае отсутствия организации в данном словаре для данной организации подписывающий сертификат не будет обновлен.
        /// </param>
        /// <param name="accountCertificate">Сертификат учетной записи.</param>
        public void UpdateAllOrganizationsSignCertificates(IList<IOrganization> organizations, IDictionary<Guid, Certificate> signCertificates, Certificate accountCertificate)
        {
            if (organizations == null)
            {
                throw new ArgumentNullException(nameof(organizations));
            }
            if (signCertificates == null)
            {
                throw new ArgumentNullException(nameof(signCertificates));
            }
            if (accountCertificate == null)
            {
                throw new ArgumentNullException(nameof(accountCertificate));
            }
            // Warnings are only logged and do not stop the loop.
            this.LogDefaultCertificateWarnings(signCertificates, accountCertificate);
            foreach (var organization in organizations)
            {
                Certificate organizationCertificate;
                // The lookup is by OrganizationId. A missing key leaves the organization
                // unchanged. A key mapped to null clears its certificate. The bool result of
                // UpdateOrganizationSignCertificate is ignored.
                if (signCertificates.TryGetValue(organization.OrganizationId, out organizationCertificate))
                {
                    this.UpdateOrganizationSignCertificate(organization, organizationCertificate);
                }
            }
        }

        /// <summary>
        ///     Сертификат самой организации, не являющейся ИП. В списке сертификатов, привязанных к учетной записи, этот сертификат имеет свой собственный
        ///     organization id id организации, в отличие от сертификатов опрганизаций-доверителей. Сертификат самой организации, не являющейся ИП по веб сервису
        ///     AuthHandler собирается из обоих списков сертификатов, выбирая тот, giud которого равен Guid.Empty. Иными словами, Guid.Empty это признание default
        ///     значения organization id организации, указывающий, что сертификат данной организации задан по умолчанию.
        /// </summary>
        private static readonly Guid DefaultBindingOrganization = Guid.Empty;

        private readonly INHibernateService hibernateService;
        private readonly IQueryManager queryManager;
        private readonly ICertificateManager certificateManager;
        private readonly IFssSubjectManager fssSubjectManager;
        private readonly ISfrSubjectManager sfrSubjectManager;
        /// <summary>
        /// A static logger shared by all instances, named "Core".
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger("Core");

        /// <summary>
        /// Selects Organization rows through hibernateService. The single-record searches below use
        /// SelectObjectListQuery through queryManager instead.
        /// </summary>
        private List<IOrganization> GetOrganizations(DbExpression whereExpression)
        {
            var query = new SelectFieldsQuery(new FromClause(typeof(Organization)), typeof(Organization));
            query.WhereExpression = whereExpression;
            return hibernateService.ExecuteQuery<IOrganization>(query);
        }

        /// <summary>
        /// Returns the only match or null. duplicateMessage describes the case where several rows
        /// match.
        /// </summary>
        private Organization SingleOrDefaultOrganization(DbExpression whereExpression, string duplicateMessage)
        {
            var query = new SelectObjectListQuery(typeof(Organization));
            query.WhereExpression = whereExpression;
            return this.queryManager.SingleOrDefault<Organization>(query, duplicateMessage);
        }

        /// <summary>
        /// For example, with {Guid.Empty: certA} and an account certificate whose thumbprint
        /// differs from certA's only in letter case, no warning is written.
        /// </summary>
        private void LogDefaultCertificateWarnings(IDictionary<Guid, Certificate> signCertificates, Certificate accountCertificate)
        {
            // Допустимый сценарий, например, если подпись организаций выключена
            if (signCertificates.Count == 0)
            {
                return;
            }
            Certificate defaultOrganizationCertificate;
            // The warning is written only when at least one certificate was passed but none, or
            // null, is bound to Guid.Empty.
            if (!signCertificates.TryGetValue(DefaultBindingOrganization, out defaultOrganizationCertificate) || defaultOrganizationCertificate == null)
            {
                log.Warn("UpdateAllOrganizationsSignCertificates() - не задан сертификат для подписи по умолчанию");
            }
            else if (!string.Equals(defaultOrganizationCertificate.GetThumbprint(), accountCertificate.GetThumbprint(), StringComparison.OrdinalIgnoreCase))
            {
                // The thumbprints are compared ordinally and ignoring case; a mismatch is only
                // logged.
                log.Warn("UpdateAllOrganizationsSignCertificates() - сертификат для подписи по умолчанию не совпадает с сертификатом УЗ");
            }
        }
    }
}
