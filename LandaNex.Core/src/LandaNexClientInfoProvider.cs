/*
 * Holds the identity of the running client, meaning its id and version, together with the core's
 * version. All three values are fixed at construction and exposed read-only.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core
{
    using System;

    using JetBrains.Annotations;

    using LandaNex.Updater;
    using TelnoVik.GARLENOR.LandaNex.Core.Tasks;

    // ReSharper disable once ClassNeverInstantiated.Global
    internal class LandaNexClientInfoProvider : ILandaNexClientInfoProvider
    {
        public LandaNexClientInfoProvider([NotNull] string clientId, [NotNull] Version clientVersion)
        {
            if (clientId == null)
                throw new ArgumentNullException("clientId");
            if (clientVersion == null)
                throw new ArgumentNullException("clientVersion");
            ClientId = clientId;
            ClientVersion = clientVersion;
            // The core version is read once, here, so this instance keeps the value
            // LandaNexCore.CoreVersion had when it was built.
            CoreVersion = LandaNexCore.CoreVersion;
        }

        public string ClientId { get; private set; }

        public Version ClientVersion { get; private set; }

        public Version CoreVersion { get; private set; }
    }
}
