/*
 * Serializes an inn and kpp pair as a reportDescription XML element in UTF-8 with a byte-order
 * mark, since Encoding.UTF8 emits one.
 */
using System.Text;
using System.Xml.Serialization;
using TelnoVik.GARLENOR.LandaNex.Tools;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fss
{
    public class FssSenderDescriptionSerializer : DocumentSerializer<FssSenderDescription>
    {
        public FssSenderDescriptionSerializer() : base(null)
        {
            Encoding = Encoding.UTF8;
        }
    }

    [XmlRoot("reportDescription")]
    public class FssSenderDescription
    {
        [XmlElement("inn")]
        public string Inn { get; set; }
        [XmlElement("kpp")]
        public string Kpp { get; set; }

        /// <summary>
        /// XmlSerializer requires a parameterless constructor.
        /// </summary>
        public FssSenderDescription()
        {
        }

        public FssSenderDescription(string inn, string kpp)
        {
            // Nulls become empty strings, so XmlSerializer writes empty inn and kpp elements
            // instead of omitting them.
            Inn = inn ?? "";
            Kpp = kpp ?? "";
        }
    }
}
