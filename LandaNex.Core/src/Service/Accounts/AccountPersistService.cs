/*
 * Persists an account description in three ordered steps and announces each step through the
 * Operation event before it runs. First the UPFR list on the description is refreshed, then the
 * account is saved or updated, then the organizations' signing certificates are saved for the
 * resulting account. If the save returns null, the certificate step is skipped and null is
 * returned.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Core.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Accounts
{
    public class AccountPersistService : IAccountPersistService
    {
        /// <summary>
        /// Starts with an empty handler so raising the event with no subscribers does not throw
        /// NullReferenceException.
        /// </summary>
        public event Action<string> Operation = s => { };

        private readonly IAccountGettingTools accountGettingTools;

        public AccountPersistService([NotNull] IAccountGettingTools accountGettingTools)
        {
            if(accountGettingTools == null)
                throw new ArgumentNullException("accountGettingTools");
            this.accountGettingTools = accountGettingTools;
        }

        public IAccount SaveOrUpdate(IAccountDescription accountDataToPersist, IAccount accountInDBToUpdate)
        {
            if(accountDataToPersist == null)
                throw new ArgumentNullException("accountDataToPersist");

            Operation("Получение списка органов ПФР");
            // Runs before the save so the saved account is built from the refreshed list.
            accountGettingTools.UpdateUpfrList(accountDataToPersist);

            Operation("Сохранение пользователя");
            var account = accountGettingTools.SaveOrUpdateAccount(accountDataToPersist, accountInDBToUpdate);
            // A null account means nothing was saved; the certificate step needs an account, so it
            // is skipped.
            if(account == null)
                return null;

            Operation("Сохранение сертификатов организаций пользователя");
            accountGettingTools.SaveOrganizationsSignCertificates(account, accountDataToPersist);

            return account;
        }
    }
}
