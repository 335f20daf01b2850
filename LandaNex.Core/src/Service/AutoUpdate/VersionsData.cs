/*
 * Holds a set of release descriptions, either given directly or parsed from XML, plus an optional
 * redirect address. Callers can enumerate the releases, ask for the newest one overall, or ask for
 * the newest one a given server version supports. Both lookups rely on the Version ordering of
 * VersionData and return null when nothing qualifies.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.AutoUpdate
{
    [Immutable]
    public class VersionsData : IEnumerable<VersionData>
    {
        [NotNull]
        private readonly List<VersionData> versionDatas;

        public VersionsData([NotNull] List<VersionData> versionDatas, Uri redirectUri)
        {
            // The list is stored as passed, without a copy.
            this.versionDatas = versionDatas;
            RedirectUri = redirectUri;
        }

        /// <summary>
        /// Expects a root landaNexVersions element. A missing root or a missing attribute on a
        /// release ends in NullReferenceException, and a badly formed redirect value throws
        /// UriFormatException.
        /// </summary>
        public VersionsData([NotNull] string xml)
        {
            var doc = new XmlDocument();
            // Trimming removes whitespace in front of an XML declaration, which LoadXml would
            // otherwise reject.
            doc.LoadXml(xml.Trim());
            var xmlNode = doc.SelectSingleNode("landaNexVersions");
            var redirectUri = xmlNode.Attributes["redirect"];
            // Without a redirect attribute, RedirectUri stays null.
            RedirectUri = redirectUri == null ? null : new Uri(redirectUri.Value);
            versionDatas = new List<VersionData>();
            // Only release elements directly under the root are read, and each release's direct
            // feature children give its feature texts in document order.
            var versionNodes = xmlNode.SelectNodes("release");
            foreach (XmlNode versionNode in versionNodes)
            {
                var features = versionNode.SelectNodes("feature").Cast<XmlNode>().Select(featureNode => featureNode.InnerText).ToList();
                versionDatas.Add(new VersionData(versionNode.Attributes["version"].Value, versionNode.Attributes["minProviderVersion"].Value, versionNode.Attributes["fullDescriptionUrl"].Value, versionNode.Attributes["downloadUrl"].Value, versionNode.Attributes["downloadSize"].Value, features));
            }
        }

        public IEnumerator<VersionData> GetEnumerator()
        {
            return versionDatas.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }


        [CanBeNull]
        public VersionData GetMaxLandaNexVersion()
        {
            // Returns the release with the highest Version, or null for an empty list.
            return versionDatas.Max();
        }

        [CanBeNull]
        public VersionData GetBestLandaNexVersionForServerVersion(Version serverVersion)
        {
            // For example, with release 3.0 needing provider 2.0 and release 2.5 needing provider
            // 1.0, a server at 1.5 keeps only 2.5, which is returned; if nothing matches, the
            // result is null.
            return versionDatas.FindAll(versionData => versionData.MinProviderVersion <= serverVersion).Max();
        }

        [CanBeNull]
        public Uri RedirectUri { get; private set; }
    }
}
