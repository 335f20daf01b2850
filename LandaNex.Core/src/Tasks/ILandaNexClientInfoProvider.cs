/*
 * Exposes a non-null client id, plus the client and core versions as non-null Version objects.
 */
using System;

using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks
{
    public interface ILandaNexClientInfoProvider
    {
        [NotNull]
        string ClientId { get; }

        [NotNull]
        Version ClientVersion { get; }

        [NotNull]
        Version CoreVersion { get; }
    }
}
