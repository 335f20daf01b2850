/*
 * Manages statistics report document circulations: it creates them from an incoming document,
 * chooses and assigns the organization, assigns the statistics inspection and changes status,
 * saving each change through the NHibernate service. Create serves a circulation with a known id,
 * organization and account, and parses with the tolerant parser. CreateNew generates a new id, can
 * reject content whose hash is already stored, parses with the strict parser and records the new
 * hash. Both follow the same order: save the circulation, add its report document, choose an
 * account from the report's OKPO, assign the organization and save again.
 */
using System;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.AccountSelectors;
using TelnoVik.GARLENOR.LandaNex.Core.Data.AccountSelectors.Stat;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.StatReport;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;
using TelnoVik.GARLENOR.LandaNex.Core.Service.LandaNexApi.Opportunities;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NH;
using TelnoVik.GARLENOR.LandaNex.Core.Settings;
using TelnoVik.GARLENOR.LandaNex.Tools;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Manager
{
    public class StatReportDCManager : DCManager<IStatReportDC>, IStatReportDCManager
    {
        public StatReportDCManager(INHibernateService hibernateService
            , [NotNull] IStatSubjectManager subjectManager
            , IAccountManager accountManager
            , [NotNull] IStrictStatReportDocumentParser strictParser
            , [NotNull] ITolerantStatReportDocumentParser tolerantParser
            , IDocumentContentManager documentContentManager
            , IStatSeparateSubdivisionOrgSelectorChecker statSeparateSubdivisionOrgSelectorChecker
            , [NotNull] IDocumentContentHashManager documentContentHashManager
            , [NotNull] IKELiteCoreSettings coreSettings
            , [NotNull] IDCOrganizationAssigningLogger logger)
            : base(hibernateService, documentContentManager)
        {
            // Only some dependencies are checked for null here; accountManager and the subdivision
            // checker are passed to the account selector unchecked.
            this.subjectManager = subjectManager ?? throw new ArgumentNullException(nameof(subjectManager));
            this.strictParser = strictParser ?? throw new ArgumentNullException(nameof(strictParser));
            this.tolerantParser = tolerantParser ?? throw new ArgumentNullException(nameof(tolerantParser));
            this.documentContentHashManager = documentContentHashManager ?? throw new ArgumentNullException(nameof(documentContentHashManager));
            this.coreSettings = coreSettings ?? throw new ArgumentNullException(nameof(coreSettings));
            this.logger = logger ?? throw new ArgumentNullException(nameof(logger));

            // The selector is built once and reused for every GetSuitableAccount call on this
            // manager.
            accountSelector = new StatAccountSelector(accountManager, statSeparateSubdivisionOrgSelectorChecker);
        }

        public StatReportProviderProtocolDocument AddProviderProtocol(IStatReportDC dc, IDocumentProxy documentProxy, DateTime creationTime)
        {
            // The factory receives the stored content and binds the new protocol document to the
            // given circulation and time.
            return AddDocument<StatReportProviderProtocolDocument>(documentProxy
                                                                 , content => new StatReportProviderProtocolDocument(dc, content, creationTime));
        }

        public IStatReportDC Create(Guid dcId, Guid orgId, IDocumentProxy documentProxy, DateTime createTime, IAccount account)
        {
            var dc = new StatReportDC(dcId, createTime);
            // The circulation is saved before its document is added and saved again at the end,
            // after the organization is set.
            hibernateService.SaveOrUpdate(dc);

            AddDocument<StatReportDocument>(documentProxy
                                          , content => new StatReportDocument(dc, content, createTime, tolerantParser));

            // Account selection follows AddDocument because it reads the OKPO from dc.GetReport().
            // The orgId and account passed by the caller are given to the selector.
            var accountAndOrg = GetSuitableAccount(dc, orgId, account);

            AssignOrganization(dc, accountAndOrg);

            hibernateService.SaveOrUpdate(dc);

            return dc;
        }

        public IStatReportDC CreateNew(IDocumentProxy documentProxy, DateTime createTime)
        {
            // Runs before anything is saved, so a duplicate throws DuplicateDocumentException
            // without creating a circulation.
            CheckHash(documentProxy);

            var dc = new StatReportDC(Guid.NewGuid(), createTime);
            hibernateService.SaveOrUpdate(dc);

            var statReportDocument = AddDocument<StatReportDocument>(documentProxy
                                                                   , content => new StatReportDocument(dc, content, createTime, strictParser));

            // The hash is stored only here and never in Create, so when hash checking is enabled
            // only later CreateNew calls with the same content are rejected.
            documentContentHashManager.SaveHash(statReportDocument);

            AssignOrganization(dc, GetSuitableAccount(dc));

            hibernateService.SaveOrUpdate(dc);

            return dc;
        }

        public void ChangeStatus(IStatReportDC dc, StatReportDCStatus status)
        {
            // The base status is updated first with the enum cast to int, then the typed property
            // is set and the circulation is saved through Update.
            UpdateDCStatus(dc, (int)status);
            dc.Status = status;

            Update(dc);
        }

        public AccountAndOrganization<IOrganization> GetSuitableAccount(IStatReportDC dc
                                                                     , Guid? orgId = null
                                                                     , IAccount account = null)
        {
            // The organization is chosen only by the OKPO taken from the parsed report, together
            // with the optional orgId and account.
            var okpo = dc.GetReport().OKPO;

            var statAccountSelectorParams = new StatAccountSelectorParams(okpo);

            return accountSelector.GetSuitableAccount(statAccountSelectorParams, orgId, account);
        }

        public void AssignOrganization(IStatReportDC dc, AccountAndOrganization<IOrganization> accountAndOrganization)
        {
            // A null selection result sets the organization to null. That null is still saved and
            // logged.
            var organization = accountAndOrganization?.Organization;

            dc.Organization = organization;

            hibernateService.SaveOrUpdate(dc);
            logger.Log(dc.Id, organization);
        }

        public void AssignInspection(IStatReportDC dc, string inspectionCode)
        {
            dc.Inspection = subjectManager.GetOrCreateStatInspection(inspectionCode);
            hibernateService.SaveOrUpdate(dc);
        }

        public void AssignInspectionFromDCOrganization(IStatReportDC dc)
        {
            // Needs an organization already assigned to the circulation. A null or empty
            // inspection code on it throws StatReportOrganizationMissingTogsException.
            if(string.IsNullOrEmpty(dc.Organization.StatInspection))
                throw new StatReportOrganizationMissingTogsException(dc.Organization);

            AssignInspection(dc, dc.Organization.StatInspection);
        }

        public override IStatReportDC SaveEmptyDC(Guid id, DateTime dateTime)
        {
            var dc = new StatReportDC(id, dateTime);
            // Uses Save instead of SaveOrUpdate, and the circulation gets no document or
            // organization.
            hibernateService.Save(dc);
            return dc;
        }

        private void CheckHash(IDocumentProxy documentProxy)
        {
            // When the CheckAddedStatReportHash setting is off, no duplicate check is made.
            if(!coreSettings.CheckAddedStatReportHash)
                return;

            // The stream is disposed once the lookup finishes, including when the duplicate
            // exception is thrown.
            using(var stream = documentProxy.Data.GetStream())
            {
                if(documentContentHashManager.Contains(stream))
                    throw new DuplicateDocumentException();
            }
        }

        private readonly IStatSubjectManager subjectManager;
        private readonly IStrictStatReportDocumentParser strictParser;
        private readonly IStatReportDocumentParser tolerantParser;
        private readonly IDocumentContentHashManager documentContentHashManager;
        private readonly IKELiteCoreSettings coreSettings;
        private readonly IDCOrganizationAssigningLogger logger;
        private readonly StatAccountSelector accountSelector;
    }
}
