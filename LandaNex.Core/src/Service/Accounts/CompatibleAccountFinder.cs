/*
 * Matches a stored account to a server account by user id alone and logs each match. A stored user
 * id of Guid.Empty never matches, even when the requested id is also empty.
 */
using System;
using log4net;
using TelnoVik.GARLENOR.LandaNex.Core.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Accounts
{
    public class CompatibleAccountFinder : ICompatibleAccountFinder
    {
        public bool IsCompatible(Guid userId, IAccount account)
        {
            if (account == null)
                throw new ArgumentNullException(nameof(account));

            if (account.UserId == Guid.Empty || !account.UserId.Equals(userId))
                return false;

            log.Info($"Нашли пользователя '{account.GetAccountKey()}'");
            return true;
        }

        private static readonly ILog log = LogManager.GetLogger("Core");
    }
}
