/*
 * Refreshes a stored account from its server. The getter finds matching server and database
 * records. The description service reads the server-side account, and the persist service saves it
 * over the database record. When saving returns an account, the MRI code is written through the
 * account manager and copied onto the caller's object. Operation subscribers are attached directly
 * to the persist service.
 */
using System;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using Certificate = TelnoVik.GARLENOR.Cryptography.Certificate;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Accounts
{
	public class AccountUpdateService : IAccountUpdateService
	{
		public AccountUpdateService([NotNull] IAccountManager accountManager,
									[NotNull] IAccountGetter accountGetter,
									[NotNull] IAccountDescriptionService accountDescriptionService,
									[NotNull] IAccountPersistService accountPersistService)
		{
			if(accountManager == null)
				throw new ArgumentNullException("accountManager");
			if(accountGetter == null)
				throw new ArgumentNullException("accountGetter");
			if(accountDescriptionService == null)
				throw new ArgumentNullException("accountDescriptionService");
			if(accountPersistService == null)
				throw new ArgumentNullException("accountPersistService");

			this.accountManager = accountManager;
			this.accountGetter = accountGetter;
			this.accountDescriptionService = accountDescriptionService;
			this.accountPersistService = accountPersistService;
		}

		/// <summary>
		/// Handlers are not stored here; add and remove forward straight to the persist service's
		/// event.
		/// </summary>
		public event Action<string> Operation
		{
			add { accountPersistService.Operation += value; }
			remove { accountPersistService.Operation -= value; }
		}

		/// <summary>
		/// mriCode is not null-checked and is applied as given. The result can be null, and then no
		/// MRI code is set anywhere.
		/// </summary>
		public IAccount Update(IAccount accountToUpdate, string serverName, Certificate certificate, string mriCode)
		{
			if(accountToUpdate == null)
				throw new ArgumentNullException("accountToUpdate");
			if(serverName == null)
				throw new ArgumentNullException("serverName");
			if(certificate == null)
				throw new ArgumentNullException("certificate");

			AccountGettingResult[] accountOnServer = accountGetter.GetForUpdate(serverName, certificate, accountToUpdate);
			if(accountOnServer.Length == 0)
				throw new WrongAccountCertificateException(accountToUpdate);

			// Only the first match is used; any further results from the getter are ignored.
			var postboxInOnServer = accountOnServer[0];

			IAccountDescription accountDescription = accountDescriptionService.GetAccountDescription(serverName, certificate, postboxInOnServer.AccountOnServer);
			IAccount updatedAccount = accountPersistService.SaveOrUpdate(accountDescription, postboxInOnServer.AccountInDB);
			if(updatedAccount != null)
			{
				accountManager.SetMriCode(updatedAccount, mriCode);
				// Keeps the caller's instance in step with the saved account, which is a separate
				// reference returned by SaveOrUpdate.
				accountToUpdate.MriCode= mriCode;
			}

			return updatedAccount;
		}

		private readonly IAccountManager accountManager;
		private readonly IAccountGetter accountGetter;
		private readonly IAccountDescriptionService accountDescriptionService;
		private readonly IAccountPersistService accountPersistService;
	}
}
