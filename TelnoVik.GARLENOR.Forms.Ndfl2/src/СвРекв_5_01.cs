using System.Xml;
using System.Xml.Schema;

namespace TelnoVik.GARLENOR.Forms.Ndfl2
{
    /// <summary>
    /// Реквизиты отчета (СвРекв): the tax agent and the reporting year of the whole file.
    /// </summary>
    public class СвРекв_5_01 : ValidatableXmlNode
    {
        public СвРекв_5_01(XmlSchema schema, XmlNode node) : base(schema, node)
        {
        }
    }
}
