/*
 * Reads the recipient's ИНН, name parts, identity document code and number, and citizenship from a
 * ПолучДох element, storing empty strings for missing attributes. It adds two checks to the XSD
 * validation of the base class. Check tests that the payer can be identified, and CheckCodes looks
 * the citizenship and document codes up in reference lists. Both return their errors in a new
 * list.
 */
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using TelnoVik.GARLENOR.DOM;
using TelnoVik.GARLENOR.DOM.Helpers;

namespace TelnoVik.GARLENOR.Forms.Ndfl2
{
    /// <summary>
    /// Блок 1 - Данные о физическом лице - получателе дохода. A missing attribute reads as an
    /// empty string.
    /// </summary>
    public class ПолучДох : ValidatableXmlNode
    {
        public ПолучДох(XmlSchema schema, XmlNode node) : base(schema, node)
        {
            // Paths are relative to the element: "@ИННФЛ" is its own attribute and "ФИО/@Фамилия"
            // an attribute of its ФИО child. The first match is used.
            PayerInn = node.SelectSingleNode("@ИННФЛ").Return(n => n.Value, string.Empty);
            PayerF = node.SelectSingleNode("ФИО/@Фамилия").Return(n => n.Value, string.Empty);
            PayerI = node.SelectSingleNode("ФИО/@Имя").Return(n => n.Value, string.Empty);
            PayerO = node.SelectSingleNode("ФИО/@Отчество").Return(n => n.Value, string.Empty);
            PayerULCode = node.SelectSingleNode("УдЛичн/@КодУдЛичн").Return(n => n.Value, string.Empty);
            PayerULSerialNum = node.SelectSingleNode("УдЛичн/@СерНомДок").Return(n => n.Value, string.Empty);
            Гражд = node.SelectSingleNode("@Гражд").Return(n => n.Value, string.Empty);
        }

        public string PayerInn { get; private set; }
        public string PayerF { get; private set; }
        public string PayerI { get; private set; }
        public string PayerO { get; private set; }
        public string PayerULCode { get; private set; }
        public string PayerULSerialNum { get; private set; }
        public string Гражд { get; private set; }

        /// <summary>
        /// Without an ИНН the payer is known only by the identity document, so it has to be given.
        /// </summary>
        public List<Error> Check()
        {
            var errors = new List<Error>();
            // The check fails only when both are empty. An ИНН alone, or a series and number
            // alone, passes, and the document code is not required here.
            if (string.IsNullOrEmpty(PayerInn) && string.IsNullOrEmpty(PayerULSerialNum))
                errors.Add(ErrorLog.NewError(Path, "При отсутствии ИНН необходимо указать серию и номер документа, удостоверяющего личность"));
            return errors;
        }

        /// <summary>
        /// Citizenship must be an ОКСМ code and the document kind a listed code.
        /// </summary>
        public List<Error> CheckCodes()
        {
            var errors = new List<Error>();
            // Empty values skip the lookup, so missing citizenship or a missing document code is
            // not an error here. A new reference object is created for the lookup and again for
            // the caption.
            if (Гражд != string.Empty && !new Nationality().HasCodeByCode(Гражд))
                errors.Add(ErrorLog.NewError(Path, new Nationality().Caption() + " \"" + Гражд + "\" отсутствует в справочнике"));
            if (PayerULCode != string.Empty && !new IdentityDoc().HasCodeByCode(PayerULCode))
                errors.Add(ErrorLog.NewError(Path, new IdentityDoc().Caption() + " \"" + PayerULCode + "\" отсутствует в справочнике"));
            return errors;
        }

        private string Path
        {
            // Searches the XSD again each time it is read. It gives the element's documentation
            // followed by "(ПолучДох)", or just "ПолучДох" when there is none.
            get { return CollectUserFrendlyPathByXsdSchema(ReqursiveElementSearchInXsdSchemaByName("ПолучДох"), "ПолучДох"); }
        }
    }
}
