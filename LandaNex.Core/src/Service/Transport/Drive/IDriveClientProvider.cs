/*
 * Supplies a drive client for an account; both methods are annotated to return non-null for a
 * non-null account.
 */
using System;

using JetBrains.Annotations;

using KE.API.Drive;
using TelnoVik.GARLENOR.LandaNex.Core.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Drive
{
    public interface IDriveClientProvider
    {
        /// <summary>
        /// Marked obsolete, so every call draws a compiler warning pointing to CreateFor.
        /// </summary>
        [Obsolete("Use CreateFor")]
        [NotNull]
        IDriveClient GetFor([NotNull] IAccount account);

        [NotNull]
        IDriveClient CreateFor([NotNull] IAccount account);
    }
}
