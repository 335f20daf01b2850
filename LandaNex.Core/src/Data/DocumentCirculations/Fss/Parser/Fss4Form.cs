/*
 * XML mapping of an F4REPORT document down to its TITLE element, read by Fss4FormSerializer
 * through the shared DocumentSerializer base. TITLE is matched without a namespace, and the title
 * fields are read as attributes.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fss.Parser
{
    using System.Xml.Schema;
    using System.Xml.Serialization;

    using TelnoVik.GARLENOR.LandaNex.Tools;

    public class Fss4FormSerializer : DocumentSerializer<Fss4Form>
    {
        public Fss4FormSerializer() : base(null)
        {
        }
    }

    [XmlRoot("F4REPORT")]
    public class Fss4Form
    {
        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public Title TITLE { get; set; }
    }

    [XmlRoot("TITLE")]
    public class Title
    {
        [XmlAttribute] public string REG_NUM { get; set; }
        [XmlAttribute] public QUART_NUM QUART_NUM { get; set; }

        /// <summary>
        /// Declared with the XML Schema gYear type, but the value is kept as a string.
        /// </summary>
        [XmlAttribute(DataType = "gYear")] public string YEAR_NUM { get; set; }
        [XmlAttribute] public string NAME { get; set; }
        [XmlAttribute] public string KPS_NUM { get; set; }
        [XmlAttribute] public string NumCorr { get; set; }
    }
}
