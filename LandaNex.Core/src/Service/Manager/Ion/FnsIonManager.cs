/*
 * Creates and maintains ION document circulations. Creating one saves the DC, attaches the request
 * document, saves the request's content hash, picks an account and organization through
 * FnsIonAccountSelector using the request's INN/KPP, and assigns inspections. The public Create
 * path takes an optional organization id and account and does not check the request format. The
 * overridden CreateNewInternal path first rejects requests that are not in the Actual format with
 * FnsIonOldFormatException, then uses the base class's account search. Status and organization
 * changes are saved immediately through hibernateService.
 */
using System;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.AccountSelectors;
using TelnoVik.GARLENOR.LandaNex.Core.Data.AccountSelectors.Fns;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.ION;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NH;
using TelnoVik.GARLENOR.LandaNex.Core.Utility;
using TelnoVik.GARLENOR.LandaNex.Tools.Classification;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Manager.Ion
{
    public class FnsIonManager : FnsManagerBase<IFnsIonDC>, IFnsIonManager
    {
        private readonly IFormatsDocumentGetter formatsDocumentGetter;
        private readonly IFnsIonRequestParser fnsIonRequestParser;

        public FnsIonManager(INHibernateService hibernateService, ISubjectManager subjectManager, IAccountManager accountManager,
                             IDocumentContentHashManager documentContentHashManager, IFnsDocumentFilenameManager fnsDocumentFilenameManager,
                             IFnsIonRequestParser fnsIonRequestParser,
                             IFormatsDocumentGetter formatsDocumentGetter,
                             IDocumentContentManager documentContentManager,
                             IDCOrganizationAssigningLogger logger)
            : base(
                hibernateService
                , subjectManager
                , accountManager
                , documentContentHashManager
                , fnsDocumentFilenameManager
                , documentContentManager
                , logger
            )
        {
            this.formatsDocumentGetter = formatsDocumentGetter;
            this.fnsIonRequestParser = fnsIonRequestParser;
        }

        /// <summary>
        /// The selector is built with selectActiveAccountsOnly set to false, so inactive accounts
        /// can be chosen. orgId and account are passed through to the selector.
        /// </summary>
        public FnsIonDC Create(Guid id, IDocumentProxy requestDocumentProxy, DateTime creationTime, Guid? orgId, IAccount account)
        {
            return CreateInternal(
                id
                , requestDocumentProxy
                , creationTime
                , selectorParams =>
                {
                    var accountSelector = CreateAccountSelector(accountManager, false);
                    return accountSelector.GetSuitableAccount(selectorParams, orgId, account);
                }
            );
        }

        /// <summary>
        /// The base update receives the numeric status value before the DC's own Status property is
        /// set and saved.
        /// </summary>
        public void ChangeStatus(IFnsIonDC dc, FnsIonDCStatus status)
        {
            UpdateDCStatus(dc, (int)status);
            dc.Status = status;
            hibernateService.SaveOrUpdate(dc);
        }

        /// <summary>
        /// The base call receives the getter injected in the constructor, not the argument. The
        /// content hash is saved only when the document is an ION request.
        /// </summary>
        public override void UpdateDocumentContent(IDocument document, IDocumentProxy documentProxy, IFormatsDocumentGetter formatsDocumentGetter1)
        {
            base.UpdateDocumentContent(document, documentProxy, formatsDocumentGetter);
            if (document is FnsIonRequestDocument)
                DocumentContentHashManager.SaveHash(document);
        }

        /// <summary>
        /// The cast throws InvalidCastException for a DC that is not an ION DC. The IFNS code is
        /// read from the DC's request.
        /// </summary>
        public override void AssignInspectionsFromConfirmation(IFnsDC dc, string inspectionCode)
        {
            var ionDC = (IFnsIonDC)dc;
            string ifnsCode = ionDC.GetRequest().IfnsCode;
            AssignInspectionsFromConfirmationInternal(dc, ifnsCode, inspectionCode);
        }

        /// <summary>
        /// Parses the request attached to the DC, so the request document must be added before this
        /// is called.
        /// </summary>
        public void AssignInspections(IFnsIonDC dc)
        {
            if (dc == null)
                throw new ArgumentNullException(nameof(dc));
            var ionRequest = dc.GetRequest();
            var request = fnsIonRequestParser.Parse(ionRequest);
            // For Old-format requests the MRI code comes from the DC's account, because the request
            // code is not used for that format. Other formats take the code parsed from the
            // request.
            string requestCode = request.RequestFormat == IonRequestFormat.Old
                                     ? dc.GetAccount().MriCode
                                     : request.MriCode;
            AssignInspectionsInternal(dc, ionRequest.IfnsCode, requestCode, dc.Account);
        }

        /// <summary>
        /// The new DC is saved at once and holds no documents.
        /// </summary>
        public override IFnsIonDC SaveEmptyDC(Guid id, DateTime dateTime)
        {
            var dc = new FnsIonDC(id, dateTime);
            hibernateService.SaveOrUpdate(dc);
            return dc;
        }

        /// <summary>
        /// A null pair clears the DC's organization. The null organization is still saved and
        /// logged.
        /// </summary>
        public void AssignOrganization(FnsIonDC dc, AccountAndOrganization<IOrganization> accountAndOrganization)
        {
            var organization = accountAndOrganization?.Organization;
            dc.Organization = organization;
            hibernateService.SaveOrUpdate(dc);
            logger.Log(dc.Id, organization);
        }

        /// <summary>
        /// The request is parsed here only to check its format. Any format other than Actual throws
        /// before anything is saved.
        /// </summary>
        protected override IFnsIonDC CreateNewInternal(Guid id, [NotNull] FnsDCCreationParams fnsDCCreationParams, DateTime creationTime)
        {
            IDocumentProxy documentProxy = fnsDCCreationParams.Document;
            FnsIonRequestParseResult requestParseResult = this.fnsIonRequestParser.Parse(documentProxy.Data);
            if (requestParseResult.RequestFormat != IonRequestFormat.Actual)
            {
                throw new FnsIonOldFormatException();
            }
            return CreateInternal(id, documentProxy, creationTime, FindSuitableAccountInternal);
        }

        protected override FnsAccountSelector CreateAccountSelector(IAccountManager accountManager, bool selectActiveAccountsOnly)
        {
            return new FnsIonAccountSelector(new AccountSelectorSource(accountManager, selectActiveAccountsOnly), accountManager);
        }

        /// <summary>
        /// The order matters: the DC is saved before the request document is built around it. The
        /// hash, the INN/KPP used for account selection, and AssignInspections all read the
        /// attached request, so they must come after AddDocument.
        /// </summary>
        private FnsIonDC CreateInternal(Guid id, [NotNull] IDocumentProxy documentProxy, DateTime creationTime, Func<FnsAccountSelectorParams, AccountAndOrganization<IOrganization>> searchAccountAndOrganizationDelegate)
        {
            var dc = new FnsIonDC(id, creationTime);
            hibernateService.SaveOrUpdate(dc);
            AddDocument(documentProxy, content => new FnsIonRequestDocument(dc, content, creationTime, fnsIonRequestParser));
            DocumentContentHashManager.SaveHash(dc.GetRequest());
            AssignOrganization(dc, searchAccountAndOrganizationDelegate(new FnsAccountSelectorParams(dc.GetInnKpp())));
            AssignInspections(dc);
            hibernateService.SaveOrUpdate(dc);
            return dc;
        }
    }
}
