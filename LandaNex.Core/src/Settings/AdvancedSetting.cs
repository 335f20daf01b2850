/*
 * Holds one XML-serialized advanced setting, an integer Timeout that starts at 120000 when
 * constructed; equality and hashing look only at that value.
 */
using System.Xml.Serialization;
using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Core.Settings
{
    [XmlRoot("Advanced")]
	public class AdvancedSetting
	{
        [UsedImplicitly]
        public AdvancedSetting()
        {
            Timeout = 120000;
        }

		[XmlElement("Timeout")]
		public int Timeout { get; set; }
	    
        /// <summary>
        /// Returns false for null or for any object that does not cast to AdvancedSetting, so two
        /// instances with the same Timeout are equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            var setting = obj as AdvancedSetting;
            return (setting != null) && Timeout == setting.Timeout;
        }

        public override int GetHashCode()
        {
            return Timeout.GetHashCode();
        }
    }
}
