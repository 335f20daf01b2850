/*
 * Saves a described account or updates the given database account, which may be null; the result
 * may be null, and Operation reports string messages.
 */
using System;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Accounts
{
    public interface IAccountPersistService
    {
        [NotNull]
        event Action<string> Operation;

        [CanBeNull]
        IAccount SaveOrUpdate([NotNull] IAccountDescription accountDataToPersist, [CanBeNull] IAccount accountInDBToUpdate);
    }
}
