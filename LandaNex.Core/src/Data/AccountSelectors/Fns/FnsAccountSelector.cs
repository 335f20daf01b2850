/*
 * Specializes the generic selector for IOrganization lookups. Before searching, it fails with
 * NoAccountsException when the account manager holds no accounts. Each criterion is created from
 * the params, the optional organization id and the account, together with the current settings.
 */
using System;
using JetBrains.Annotations;
using RoboContainer.Infection;
using TelnoVik.GARLENOR.LandaNex.Core.Data.AccountSelectors.Exceptions;
using TelnoVik.GARLENOR.LandaNex.Core.Settings;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.AccountSelectors.Fns
{
	public class FnsAccountSelector : AccountSelector<IOrganization, IFnsAccountSelectorParams>, IFnsAccountSelector
	{
		/// <summary>
		/// Container entry point; wraps the manager in an AccountSelectorSource, so the same
		/// manager serves both as the organization source and for the account count check.
		/// </summary>
		[UsedImplicitly, ContainerConstructor]
		public FnsAccountSelector(IAccountManager accountManager, IKELiteCoreSettingsProvider settingsProvider = null)
			: this(new AccountSelectorSource(accountManager), accountManager, settingsProvider)
		{
		}

		public FnsAccountSelector([NotNull] IAccountSelectorSource<IOrganization> accountSelectorSource, IAccountManager accountManager, IKELiteCoreSettingsProvider settingsProvider = null)
			: base(accountSelectorSource)
		{
			this.accountManager = accountManager;
			// A null provider falls back to the shared LandaNexCoreSettingsProvider instance.
			this.settingsProvider = settingsProvider ?? LandaNexCoreSettingsProvider.Instance;
		}

		protected override void GetSuitableAccountPreCheck()
		{
			if (accountManager.GetAll().Length == 0)
				throw new NoAccountsException();
		}

		protected override IAccountSearchCriterion<IOrganization> CreateCriterion(IFnsAccountSelectorParams fnsSelectorParams, Guid? organizationId, IAccount account)
		{
			// Settings are read from the provider each time a criterion is created, not cached at
			// construction.
			return new FnsAccountSearchCriterion(fnsSelectorParams, organizationId, account, settingsProvider.Settings);
		}

		private readonly IAccountManager accountManager;
		private readonly IKELiteCoreSettingsProvider settingsProvider;
	}
}
