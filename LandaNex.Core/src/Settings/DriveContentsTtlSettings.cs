/*
 * Holds XML-serialized lifetimes, in days, for two kinds of drive content; the parameterless
 * constructor that XmlSerializer needs delegates to the two-argument one with 30 and 180.
 */
using System.Xml.Serialization;

namespace TelnoVik.GARLENOR.LandaNex.Core.Settings
{
    [XmlRoot("DriveContentsTtlSettings")]
    public class DriveContentsTtlSettings
    {
        public DriveContentsTtlSettings()
            : this(30, 180)
        {
        }

        /// <summary>
        /// Stores the values exactly as given with no range check, so zero or negative day counts
        /// are kept.
        /// </summary>
        public DriveContentsTtlSettings(int fufLifetimeInDays, int printedFormLifetimeInDays)
        {
            FufLifetimeInDays = fufLifetimeInDays;
            PrintedFormLifetimeInDays = printedFormLifetimeInDays;
        }

        [XmlElement("FufLifetimeInDays")]
        public int FufLifetimeInDays { get; set; }

        [XmlElement("PrintedFormLifetimeInDays")]
        public int PrintedFormLifetimeInDays { get; set; }
    }
}
