/*
 * Returns the portal user Guid for a non-null server account.
 */
using System;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Accounts
{
    public interface IPortalUserGetter
    {
        Guid Get([NotNull] IServerAccount account);
    }
}
