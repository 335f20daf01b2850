/*
 * Immutable pair of an update URL and a version status, both set only in the constructor and
 * exposed through read-only properties.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core
{
    public class UpdateVersionInfo
    {
        public UpdateVersionInfo(string updateUrl, VersionStatusType versionStatus)
        {
            this.updateUrl = updateUrl;
            this.versionStatus = versionStatus;
        }

        public string UpdateUrl
        {
            get { return updateUrl; }
        }

        public VersionStatusType VersionStatus
        {
            get { return versionStatus; }
        }

        /// <summary>
        /// No values are given, so the members take 0 to 3 in declared order, from Actual to
        /// Unsupported.
        /// </summary>
        public enum VersionStatusType
        {
            Actual,
            MinorUpdate,
            CriticalUpdate,
            Unsupported
        }

        private readonly string updateUrl;

        private readonly VersionStatusType versionStatus;
    }
}
