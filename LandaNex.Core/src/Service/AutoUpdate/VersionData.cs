/*
 * Describes one release entry: its version, the minimum provider version it needs, download
 * details and feature texts. Ordering compares only Version, which lets collections pick the
 * newest release with Max.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.AutoUpdate
{
    [Immutable]
    public class VersionData : IComparable<VersionData>
    {
        public VersionData(string version, string minProviderVersion, string fullDescriptionUrl, string downloadUrl, string downloadSize, [NotNull] IEnumerable<string> features)
        {
            // Both version strings must parse as System.Version, such as "2.1.0"; a null or
            // malformed string makes the constructor throw.
            Version = new Version(version);
            MinProviderVersion = new Version(minProviderVersion);
            FullDescriptionUrl = fullDescriptionUrl;
            DownloadUrl = downloadUrl;
            DownloadSize = downloadSize;
            // ToList copies the features here, so later changes to the passed sequence do not show
            // through.
            Features = features.Select(f => new VersionFeature(f)).ToList();
        }

        public int CompareTo([CanBeNull] VersionData other)
        {
            // Any instance sorts above null.
            if (other == null)
                return 1;
            return Version.CompareTo(other.Version);
        }

        [NotNull]
        public IEnumerable<VersionFeature> Features { get; private set; }

        [NotNull]
        public Version Version { get; private set; }

        [NotNull]
        public Version MinProviderVersion { get; private set; }

        public string FullDescriptionUrl { get; private set; }

        public string DownloadUrl { get; private set; }

        public string DownloadSize { get; private set; }
    }
}
