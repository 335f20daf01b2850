/*
 * Holds an account together with an exception tied to it; Exception may be null, and Account is
 * not null-checked.
 */
using System;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Accounts
{
    public class AccountUpdateInfo
    {
        public AccountUpdateInfo(Data.IAccount account, [CanBeNull] Exception exception)
        {
            Account = account;
            Exception = exception;
        }

        public Data.IAccount Account { get; }

        public Exception Exception { get; }
    }
}
