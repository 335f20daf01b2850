/*
 * XML-serialized settings with root element "Locations" that store the data folder path in a
 * DataFolder element. DataDirectory expands environment variables on every read and returns a new
 * reference. As a result, a stored "%LocalAppData%\..." path resolves against the current user.
 */
using System;
using System.Xml.Serialization;
using JetBrains.Annotations;
using LandaNex.Common.Tools.IO;
using TelnoVik.GARLENOR.LandaNex.Tools.Settings.Xml;

namespace TelnoVik.GARLENOR.LandaNex.Tools.ApplicationLocations.Settings
{
    [XmlRoot("Locations")]
    public class LocationsSettings : IXmlSettings
    {
        [NotNull]
        [XmlElement("DataFolder")]
        public string DataDirectoryPath { get; set; }

        [NotNull]
        [XmlIgnore]
        public IDirectory DataDirectory
        {
            get
            {
                return new Directory(Environment.ExpandEnvironmentVariables(DataDirectoryPath));
            }
        }
    }
}
