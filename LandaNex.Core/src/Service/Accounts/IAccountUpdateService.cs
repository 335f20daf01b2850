/*
 * Updates an existing account from a server name and certificate, with an mriCode that may be
 * null; the result may be null, and Operation reports string messages.
 */
using System;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using Certificate = TelnoVik.GARLENOR.Cryptography.Certificate;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Accounts
{
    public interface IAccountUpdateService
    {
        [NotNull]
        event Action<string> Operation;

        [CanBeNull]
        IAccount Update([NotNull] IAccount accountToUpdate, [NotNull] string serverName, [NotNull] Certificate certificate, [CanBeNull] string mriCode);
    }
}
