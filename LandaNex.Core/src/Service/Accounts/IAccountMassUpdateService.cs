/*
 * Updates the active accounts in one call and returns a non-null list of AccountUpdateInfo
 * results.
 */
using System.Collections.Generic;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Accounts
{
    public interface IAccountMassUpdateService
    {
        [NotNull]
        IList<AccountUpdateInfo> UpdateActive();
    }
}
