/*
 * Keeps one locally cached warrant record per organization and attaches warrant documents to FNS
 * circulations. Caching is limited to organizations whose signing certificate, taken from the 534
 * provider for the organization's account, is a legal entity or individual entrepreneur
 * certificate. For other organizations, lookups return null and saving throws. Saving removes any
 * earlier record for the same organization before storing the new one. RemoveIfExists uses the
 * same certificate-gated lookup.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Manager
{
    /// <inheritdoc cref="IWarrantManager"/>
    public class WarrantManager : IWarrantManager
    {
        private readonly TelnoVik.GARLENOR.LandaNex.Core.Service.NH.INHibernateService          hibernateService;
        private readonly IQueryManager                                                    queryManager;
        private readonly IDCManager                                                       dcManager;
        private readonly TelnoVik.GARLENOR.LandaNex.Core.Tasks.ExternApi.SignCertificateProviders.IFns534ReportDCSignCertificateProvider signCertificateProvider;
        private readonly TelnoVik.GARLENOR.LandaNex.Tools.Certificates.ICertificatePropertyFacade certificatePropertyFacade;

        /// <inheritdoc cref="IWarrantManager"/>
        public WarrantManager(
            [NotNull]TelnoVik.GARLENOR.LandaNex.Core.Service.NH.INHibernateService hibernateService,
            [NotNull] IQueryManager queryManager,
            [NotNull] IDCManager dcManager,
            [NotNull] TelnoVik.GARLENOR.LandaNex.Core.Tasks.ExternApi.SignCertificateProviders.IFns534ReportDCSignCertificateProvider signCertificateProvider,
            [NotNull] TelnoVik.GARLENOR.LandaNex.Tools.Certificates.ICertificatePropertyFacade certificatePropertyFacade)
        {
            // Every dependency is required; a null one fails construction with
            // ArgumentNullException naming it.
            this.hibernateService = hibernateService ?? throw new System.ArgumentNullException(nameof(hibernateService));
            this.queryManager = queryManager ?? throw new System.ArgumentNullException(nameof(queryManager));
            this.dcManager = dcManager ?? throw new System.ArgumentNullException(nameof(dcManager));
            this.signCertificateProvider = signCertificateProvider ?? throw new System.ArgumentNullException(nameof(signCertificateProvider));
            this.certificatePropertyFacade = certificatePropertyFacade ?? throw new System.ArgumentNullException(nameof(certificatePropertyFacade));
        }

        /// <inheritdoc cref="IWarrantManager.FindWarrantInfoLocal"/>
        public TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534.WarrantDBCacheItem FindWarrantInfoLocal(TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects.IOrganization organization)
        {
            // A null organization yields null instead of an exception.
            if (organization == null)
            {
                return null;
            }

            // If the certificate fails the legal entity or individual entrepreneur check, the
            // result is null even when a cached record exists.
            if (!HasLegalEntityOrIndividualBusinessmanSignCertificate(organization))
            {
                return null;
            }

            return FindWarrantInfoLocal(organization.Id);
        }

        /// <inheritdoc cref="IWarrantManager.SaveWarrantInfoLocal"/>
        public void SaveWarrantInfoLocal(TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534.WarrantDBCacheItem warrantInfoLocal)
        {
            if (warrantInfoLocal == null)
            {
                throw new System.ArgumentNullException(nameof(warrantInfoLocal));
            }

            var organization = warrantInfoLocal.Organization;
            // Applies the same certificate rule as the lookup, but a failing organization throws
            // here instead of returning.
            if (!HasLegalEntityOrIndividualBusinessmanSignCertificate(organization))
            {
                throw new OrgWithPersonSignCertificateWarrantSavingException(organization);
            }

            // Repeats the certificate check, which has already passed, and then finds the earlier
            // record by organization id.
            var prevWarrant = FindWarrantInfoLocal(organization);
            if (prevWarrant != null)
            {
                // Removing the old record before saving keeps one cached item per organization, as
                // long as saves go through this method.
                hibernateService.Remove(prevWarrant);
            }
            hibernateService.Save(warrantInfoLocal);
        }

        /// <inheritdoc cref="IWarrantManager.AddWarrant"/>
        public void AddWarrant(TelnoVik.GARLENOR.LandaNex.Core.Data.IFnsDC dc, TelnoVik.GARLENOR.LandaNex.Core.Data.IDocumentProxy warrantDocumentProxy, System.DateTime creationTime)
        {
            // The circulation's WarrantDocument removal runs before the add, so the new warrant is
            // added only after any earlier one is removed.
            dcManager.RemoveDocument<TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Base.WarrantDocument>(dc);
            // AddDocument hands the stored content to the factory, which builds the warrant with
            // dc and creationTime.
            dcManager.AddDocument(warrantDocumentProxy,
                                  content => new TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Base.WarrantDocument(dc, content, creationTime));
        }

        /// <inheritdoc cref="IWarrantManager.RemoveIfExists"/>
        public void RemoveIfExists(TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects.IOrganization organization)
        {
            // Uses the public lookup, so nothing is removed for a null organization or one whose
            // certificate fails the check.
            var warrantDBCacheItem = FindWarrantInfoLocal(organization);
            if (warrantDBCacheItem != null)
            {
                hibernateService.Remove(warrantDBCacheItem);
            }
        }

        private bool HasLegalEntityOrIndividualBusinessmanSignCertificate(TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects.IOrganization organization)
        {
            // The certificate is requested for the organization's own account and is wrapped
            // before the legal-entity check.
            var certificate = signCertificateProvider.GetCertificate(organization.GetAccount(), organization);
            return certificatePropertyFacade.IsLegalEntityOrIndividualBusinessman(new TelnoVik.GARLENOR.LandaNex.Tools.Certificates.Certificate(certificate));
        }

        private TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534.WarrantDBCacheItem FindWarrantInfoLocal(System.Guid organizationId)
        {
            var query = new TelnoVik.GARLENOR.LandaNex.Core.Service.NHibernateTools.SelectObjectListQuery(typeof(TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534.WarrantDBCacheItem))
                {
                    WhereExpression = TelnoVik.GARLENOR.LandaNex.Core.Service.NHibernateTools.DbExpression.FieldExpression(TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534.WarrantDBCacheItem.OrganizationIdField, TelnoVik.GARLENOR.LandaNex.Core.Service.NHibernateTools.SqlOperator.Equal, organizationId)
                };
            // FirstOrDefault takes the first record if several share the organization id, and
            // raises no error in that case.
            return queryManager.FirstOrDefault<TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534.WarrantDBCacheItem>(query);
        }
    }
}
