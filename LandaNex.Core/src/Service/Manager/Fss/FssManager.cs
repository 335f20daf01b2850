/*
 * Manages FSS document circulations: it creates them from an incoming document, picks the account
 * and organization matching the report's registration number, assigns the inspection found under
 * the "fss" subject id, and updates status and FSS id. Each mutator checks dc for null, changes
 * one field and saves immediately through hibernateService. CreateNew fixes an order of steps:
 * save the new circulation, attach the report document, assign the organization, assign the
 * inspection, then save again. SaveEmptyDC stores a circulation with a given id and none of those
 * steps.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.AccountSelectors;
using TelnoVik.GARLENOR.LandaNex.Core.Data.AccountSelectors.Fss;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fss;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NH;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NHibernateTools;
using TelnoVik.GARLENOR.LandaNex.Tools.Formats;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Manager.Fss
{
    public class FssManager : DCManager<IFssDC>, IFssManager
    {
        private readonly ISubjectManager subjectManager;
        private readonly IAccountManager accountManager;
        private readonly IDCOrganizationAssigningLogger logger;
        private readonly IKELiteDocumentsCreator landaNexDocumentsCreator;

        public FssManager(INHibernateService hibernateService, ISubjectManager subjectManager, IAccountManager accountManager, IDocumentContentManager documentContentManager, IDCOrganizationAssigningLogger logger,[NotNull] IKELiteDocumentsCreator landaNexDocumentsCreator)  : base(hibernateService, documentContentManager)
        {
            this.subjectManager = subjectManager;
            this.accountManager = accountManager;
            this.logger = logger;
            this.landaNexDocumentsCreator = landaNexDocumentsCreator ?? throw new ArgumentNullException(nameof(landaNexDocumentsCreator));
        }

        /// <summary>
        /// AssignInspection looks up the inspection subject by this id.
        /// </summary>
        public const string FssInspectionSubjectId = "fss";

        /// <summary>Поле в котором сохраняется идентификатор организации, которая подписывает формы фсс</summary>
        public static readonly Field OrganizationDbIdField = new Field(typeof(FssDC), "Organization.Id", typeof(Guid));

        public IFssDC CreateNew(IDocumentProxy documentProxy, DateTime createTime)
        {
            var dc = new FssDC(Guid.NewGuid(), createTime);
            hibernateService.SaveOrUpdate(dc);

            // The report is attached before the organization is chosen, because GetSuitableAccount
            // reads the registration number from dc.GetReport().
            AddDocument<FssReportDocument>(documentProxy, content => new FssReportDocument(dc, content, createTime, landaNexDocumentsCreator));

            // GetSuitableAccount is called here without an organization id, so the selector
            // decides from the registration number alone.
            AssignOrganization(dc, GetSuitableAccount(dc));
            AssignInspection(dc);
            hibernateService.SaveOrUpdate(dc);

            return dc;
        }

        public AccountAndOrganization<IOrganization> GetSuitableAccount(IFssDC dc, Guid? organizationId = null)
        {
            if (dc == null)
                throw new ArgumentNullException(nameof(dc));

            var regNumber = dc.GetReport().GetActualRegNumber();
            // A new selector is built for each call, and the optional organizationId is passed
            // straight through to it.
            return GetFssAccountSelector().GetSuitableAccount(new FssAccountSelectorParams(regNumber), organizationId, null);
        }

        public void ChangeStatus(IFssDC dc, FssDCStatus status)
        {
            if (dc == null)
                throw new ArgumentNullException(nameof(dc));
            
            // The base class receives the status as its integer value, and then the typed Status
            // property is set and saved.
            UpdateDCStatus(dc, (int)status);
            dc.Status = status;
            hibernateService.SaveOrUpdate(dc);
        }

        public void AssignInspection(IFssDC dc)
        {
            if (dc == null)
                throw new ArgumentNullException(nameof(dc));

            var inspection = subjectManager.FindInspection(FssInspectionSubjectId);
            dc.Inspection = inspection;
            hibernateService.SaveOrUpdate(dc);
        }

        public void AssignOrganization(IFssDC dc, AccountAndOrganization<IOrganization> accountAndOrganization)
        {
            if (dc == null)
                throw new ArgumentNullException(nameof(dc));

            // A null accountAndOrganization clears the organization, and the logger is still
            // called with null.
            var organization = accountAndOrganization?.Organization;
            dc.Organization = organization;
            hibernateService.SaveOrUpdate(dc);
            logger.Log(dc.Id, organization);
        }

        public void AssignFssId(IFssDC dc, string fssId)
        {
            if (dc == null)
                throw new ArgumentNullException(nameof(dc));
            dc.FssId = fssId;
            hibernateService.SaveOrUpdate(dc);
        }

        /// <summary>
        /// The circulation is saved with only its id and time, with no document, organization or
        /// inspection.
        /// </summary>
        public override IFssDC SaveEmptyDC(Guid id, DateTime dateTime)
        {
            var dc = new FssDC(id, dateTime);
            hibernateService.SaveOrUpdate(dc);
            return dc;
        }

        private FssAccountSelector GetFssAccountSelector()
        {
            // The selector is built over accountManager on every call and is not kept.
            return new FssAccountSelector(accountManager);
        }
    }
}
