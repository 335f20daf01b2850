/*
 * Defines the XML model of the update list served at the update link, plus a serializer for it
 * that is fixed to UTF-8. The root classificationResourcesUpdates holds repeated
 * classificationResourcesUpdate elements. Each has version, a supportedLandaNexVersions element
 * with min and max attributes, link and description. Versions are kept as strings and parsed with
 * System.Version wherever they are compared. Both data classes implement value equality over all
 * their fields, with matching hash codes.
 */
using System.Text;
using System.Xml.Serialization;
using JetBrains.Annotations;
using log4net;
using TelnoVik.GARLENOR.LandaNex.Tools;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tool.Classification
{
    public class ClassificationResourcesUpdatesSerializer : DocumentSerializer<ClassificationResourcesUpdates>
    {
        public ClassificationResourcesUpdatesSerializer(ILog logger = null)
            : base(logger)
        {
            // Set after the base constructor runs, so UTF-8 replaces whatever encoding the base
            // sets.
            Encoding = Encoding.UTF8;
        }
    }
    
    [XmlRoot("classificationResourcesUpdates")]
    public class ClassificationResourcesUpdates
    {
        /// <summary>
        /// Entries sit directly under the root element, with no wrapping list element.
        /// </summary>
        [XmlElement("classificationResourcesUpdate")]
        public ClassificationResourcesUpdate[] Updates { get; set; }
    }

    /// <summary>
    /// One update entry. Version must parse as System.Version, because entries are sorted and
    /// compared by it. Link is the address of the zip package.
    /// </summary>
    public class ClassificationResourcesUpdate
    {
        [XmlElement("version")]
        public string Version { get; set; }

        [XmlElement("supportedLandaNexVersions")]
        public SupportedLandaNexVersions SupportedLandaNexVersions { get; set; }

        [XmlElement("link")]
        public string Link { get; set; }

        [XmlElement("description")]
        public string Description { get; set; }

        /// <summary>
        /// All four fields are compared as strings. SupportedLandaNexVersions is compared through
        /// its own Equals, so two separately deserialized ranges with the same bounds are equal.
        /// </summary>
        protected bool Equals(ClassificationResourcesUpdate other)
        {
            return string.Equals(Version, other.Version) && Equals(SupportedLandaNexVersions, other.SupportedLandaNexVersions) && string.Equals(Link, other.Link) && string.Equals(Description, other.Description);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // The exact type check means a subclass instance never equals a base instance.
            if (obj.GetType() != GetType()) return false;
            return Equals((ClassificationResourcesUpdate) obj);
        }

        /// <summary>
        /// Combines the four field hashes by multiplying by 397 and XOR-ing. unchecked lets the
        /// multiplication wrap, and a null field contributes 0, which keeps the hash consistent
        /// with Equals.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                var hashCode = (Version != null ? Version.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (SupportedLandaNexVersions != null ? SupportedLandaNexVersions.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (Link != null ? Link.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (Description != null ? Description.GetHashCode() : 0);
                return hashCode;
            }
        }
    }

    /// <summary>
    /// Inclusive range of core versions an update supports. Either bound may be absent.
    /// </summary>
    public class SupportedLandaNexVersions
    {
        [XmlAttribute("min")]
        public string Min { get; set; }
        [XmlAttribute("max")]
        public string Max { get; set; }

        public SupportedLandaNexVersions(string min, string max)
        {
            Min = min;
            Max = max;
        }

        /// <summary>
        /// XmlSerializer needs a public parameterless constructor to create the object during
        /// deserialization.
        /// </summary>
        [UsedImplicitly]
        public SupportedLandaNexVersions()
        {
        }

        protected bool Equals(SupportedLandaNexVersions other)
        {
            return string.Equals(Min, other.Min) && string.Equals(Max, other.Max);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != GetType()) return false;
            return Equals((SupportedLandaNexVersions) obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // The same 397-multiply scheme as above. Null bounds count as 0.
                return ((Min != null ? Min.GetHashCode() : 0) * 397) ^ (Max != null ? Max.GetHashCode() : 0);
            }
        }
    }
}
