using System.Xml;
using System.Xml.Schema;

namespace TelnoVik.GARLENOR.Forms.Ndfl2
{
    /// <summary>
    /// Блок 2 of the 5.03 format: as in 5.01, with the income codes of DohodDictionary_5_03.
    /// </summary>
    public class СведДох_5_03 : СведДох_5_01
    {
        public СведДох_5_03(XmlSchema schema, XmlNode node) : base(schema, node)
        {
        }

        protected override bool HasIncomeCode(string stavka, string code)
        {
            return new DohodDictionary_5_03().HasCodeByCode(stavka, code);
        }
    }
}
