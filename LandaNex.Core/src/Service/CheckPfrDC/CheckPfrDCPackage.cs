/*
 * XML root Package holding the files to check, each as a Bunch element.
 */
using System.Xml.Serialization;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.CheckPfrDC
{
    [XmlRoot("Package")]
    public class CheckPfrDCPackage
    {
        [XmlElement("Bunch")]
        public CheckFile[] Files { get; set; }
    }
}
