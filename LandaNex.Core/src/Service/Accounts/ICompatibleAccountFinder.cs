/*
 * Tells whether a non-null account is compatible with the given user id.
 */
using System;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Accounts
{
    public interface ICompatibleAccountFinder
    {
        bool IsCompatible(Guid userId, [NotNull] IAccount account);
    }
}
