/*
 * Shared logic for managers of FNS document circulations. It chooses an account and organization
 * for a DC, assigns tax inspections, creates new DCs and attaches provider protocols. Subclasses
 * supply the account selector and the actual creation step. This base decides when the selector
 * runs with active accounts only, and what is checked before creation. The public
 * AssignOrganization, AssignInspection and AssignInspections methods set the field on the DC and
 * save it through the hibernate service at once.
 */
using System;
using System.IO;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.AccountSelectors;
using TelnoVik.GARLENOR.LandaNex.Core.Data.AccountSelectors.Fns;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NH;
using TelnoVik.GARLENOR.LandaNex.Core.Utility;
using TelnoVik.GARLENOR.LandaNex.Tools.Data;
using TelnoVik.GARLENOR.LandaNex.Tools.Warrant;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Manager
{
	public abstract class FnsManagerBase<TDC> : DCManager<TDC>, IFnsManager<TDC>
		where TDC : IDC, IFnsDC
	{
		protected FnsManagerBase(
			INHibernateService hibernateService,
			ISubjectManager subjectManager,
			IAccountManager accountManager,
			IDocumentContentHashManager documentContentHashManager,
			IFnsDocumentFilenameManager fnsDocumentFilenameManager,
			IDocumentContentManager documentContentManager,
			IDCOrganizationAssigningLogger logger
			)
			: base(hibernateService, documentContentManager)
		{
			this.subjectManager = subjectManager;
			this.accountManager = accountManager;
			this.logger = logger;
			DocumentContentHashManager = documentContentHashManager;
			FnsDocumentFilenameManager = fnsDocumentFilenameManager;
		}

		public override IAccount ReassignOrganizationIfNeeded(IDC dc)
		{
			// A DC that is not an IFnsDC throws InvalidCastException here. The first attempt keeps
			// the DC's own pair or searches active accounts. Only if that yields null does the
			// search widen to all accounts by INN/KPP alone.
			var fnsDc = (IFnsDC)dc;
			var accountAndOrganization = FindSuitableAccount(fnsDc) ??
			                             GetSuitableAccount(new FnsAccountSelectorParams(fnsDc.GetInnKpp()));
			AssignOrganization(fnsDc, accountAndOrganization);
			return accountAndOrganization.Account;
		}

		public IProviderProtocol AddWarrantProviderProtocol(IFnsDC dc, IDocumentProxy documentProxy, DateTime creationTime)
		{
			return AddDocument(documentProxy,
				content => new WarrantProviderProtocolDocument(dc, content, creationTime));
		}

		public ProviderProtocol AddProviderProtocol(IFnsDC dc, IDocumentProxy documentProxy, DateTime creationTime)
		{
			return AddDocument(documentProxy,
				content => new ProviderProtocol(dc, content, creationTime));
		}

		public abstract void AssignInspectionsFromConfirmation(IFnsDC dc, string inspectionCode);

		public AccountAndOrganization<IOrganization> FindSuitableAccount(IFnsDC dc)
		{
			// A DC that already carries both an account and an organization keeps them, and no
			// selector is called.
			var account = dc.Account;
			var organization = dc.Organization;
			if (organization != null && account != null)
			{
				return new AccountAndOrganization<IOrganization>(account, organization);
			}
			var kndProvider = dc.MainDocument as IKndProvider;
			// The KND code narrows the search only when the main document exposes one through
			// IKndProvider.
			var selectorParams = kndProvider != null ? new FnsAccountSelectorParams(dc.GetInnKpp(), kndProvider.Knd) : new FnsAccountSelectorParams(dc.GetInnKpp());
			return FindSuitableAccountInternal(selectorParams);
		}

		public AccountAndOrganization<IOrganization> FindSuitableAccount(FnsAccountSelectorParams selectorParams, IAccount account)
		{
			return CreateAccountSelector(accountManager, false).FindSuitableAccount(selectorParams, null, account);
		}

		public AccountAndOrganization<IOrganization> GetSuitableAccount(FnsAccountSelectorParams selectorParams)
		{
			return CreateAccountSelector(accountManager, false).GetSuitableAccount(selectorParams, null, null);
		}

		public TDC CreateNew(Guid id, FnsDCCreationParams fnsDCCreationParams, DateTime creationTime)
		{
			var document = fnsDCCreationParams.Document;
			using (Stream contentStream = document.Data.GetStream())
			{
				// The duplicate check uses its own stream, which is disposed before the warrant
				// check reads the data again.
				if (DocumentContentHashManager.Contains(contentStream))
				{
					throw new DuplicateDocumentException();
				}
			}
			// Content that validates as a warrant is rejected here, after the duplicate check and
			// before any subclass creation.
			CheckContentIsNotWarrant(document.Data);
			return CreateNewInternal(id, fnsDCCreationParams, creationTime);
		}

		public void AssignOrganization(IFnsDC dc, AccountAndOrganization<IOrganization> accountAndOrganization)
		{
			// A null pair still clears the DC's organization, saves it and logs the clearing.
			if (accountAndOrganization != null)
				AssignOrganization(dc, accountAndOrganization.Organization);
			else
				AssignOrganization(dc, (IOrganization)null);
		}

		public void AssignOrganization(IFnsDC dc, IOrganization organization)
		{
			dc.Organization = organization;
			hibernateService.SaveOrUpdate(dc);
			// The assignment is logged after saving, so one whose save throws is never logged.
			logger.Log(dc.Id, organization);
		}

		public void AssignInspection(IFnsDC dc, string inspectionCode)
		{
			var inspection = subjectManager.FindInspection(inspectionCode);
			dc.Inspection = inspection;
			hibernateService.SaveOrUpdate(dc);
		}

		public void AssignInspections(IFnsDC dc, string inspectionCode, string terrInspectionCode)
		{
			var inspection = subjectManager.FindInspection(inspectionCode);
			dc.Inspection = inspection;
			var terrInspection = subjectManager.FindInspection(terrInspectionCode);
			dc.TerritorialInspection = terrInspection;
			hibernateService.SaveOrUpdate(dc);
		}

		protected void AssignInspectionsInternal([NotNull] IFnsDC dc, [NotNull] string documentIFnsCode, [CanBeNull] string documentMriCode, [CanBeNull] IAccount account)
		{
			string inspectionCode;
			string terrInspectionCode;
			// Worked cases, with document IFNS code 7702. Document MRI 7701 gives inspection 7701
			// and territorial 7702. Document MRI 7702 gives 7702 and empty. No document MRI but
			// account MRI 7799 gives 7799 and 7702. No usable MRI gives 7702 and empty.
			if (!string.IsNullOrEmpty(documentMriCode))
			{
				//Приоритет кодам из xml документа
				inspectionCode = documentMriCode;
				terrInspectionCode = documentIFnsCode != documentMriCode
					                     ? documentIFnsCode
					                     : string.Empty;
			}
			else if (account != null && account.HasMriCode && account.MriCode != documentIFnsCode)
			{
				//Приоритет кодам из организации
				inspectionCode = account.MriCode;
				// Reached only when the account's MRI code differs from the document code; an
				// equal code falls through to the single-code case.
				terrInspectionCode = documentIFnsCode;
			}
			else
			{
				//Присваиваем одну и ту же территориальную налоговую в обоих полях
				inspectionCode = documentIFnsCode;
				terrInspectionCode = string.Empty;
			}
			AssignInspections(dc, inspectionCode, terrInspectionCode);
		}

		protected void AssignInspectionsFromConfirmationInternal([NotNull] IFnsDC dc, [NotNull] string documentIFnsCode, [NotNull] string confirmationInspectionCode)
		{
			//Приоритет кодам из уведомления
			var inspectionCode = confirmationInspectionCode;
			// As with a document MRI code, the territorial field is left empty when both codes
			// match.
			var terrInspectionCode = documentIFnsCode != confirmationInspectionCode
				                         ? documentIFnsCode
				                         : string.Empty;
			AssignInspections(dc, inspectionCode, terrInspectionCode);
		}

		protected AccountAndOrganization<IOrganization> FindSuitableAccountInternal(FnsAccountSelectorParams accountSelectorParams)
		{
			// Passes true, so only active accounts are considered, unlike the public
			// FindSuitableAccount and GetSuitableAccount overloads, which pass false.
			return ((IAccountSelector<IOrganization, IFnsAccountSelectorParams>)CreateAccountSelector(accountManager, true)).FindSuitableAccount(accountSelectorParams, null, null);
		}

		[NotNull]
		protected abstract TDC CreateNewInternal(Guid id, FnsDCCreationParams fnsDCCreationParams, DateTime creationTime);

		protected abstract FnsAccountSelector CreateAccountSelector(IAccountManager accountManager, bool selectActiveAccountsOnly);

		protected IDocumentContentHashManager DocumentContentHashManager { get; private set; }

		protected IFnsDocumentFilenameManager FnsDocumentFilenameManager { get; private set; }

		private void CheckContentIsNotWarrant(IData content)
		{
			if (WarrantContentValidator.IsValid(content))
				throw new ApplicationException("Нельзя выкладывать доверенности отдельно.");
		}

		protected readonly IAccountManager accountManager;
		protected readonly IDCOrganizationAssigningLogger logger;
		private readonly ISubjectManager subjectManager;
	}
}
