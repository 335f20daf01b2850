/*
 * Maps the ОДВ-1 form-type number to one of three form types and takes everything else from the
 * ODV base reader.
 */
using System;
using System.Xml;

namespace TelnoVik.GARLENOR.DOM.Documents.PFR
{
    internal class Odv1EdPfrCommonDataReader : OdvEdPfrCommonDataReaderBase
    {
        public Odv1EdPfrCommonDataReader(string formName, XmlElement elementBunch, EdPfrData edPfrData, XPath xpath, XPathValueGetter xPathValueGetter)
            : base(formName, elementBunch, edPfrData, xpath, xPathValueGetter)
        {
        }

        protected override PFRDocument.AbbreviatedValue GetFormType(int formTypeNumber)
        {
            // Only 0, 1 and 2 are accepted. A Тип value of 3, for example, throws
            // ArgumentException, which ReadCommonData does not catch.
            switch(formTypeNumber)
            {
                case 0:
                    return new PFRDocument.AbbreviatedValue("ИСХД", "Исходная");
                case 1:
                    return new PFRDocument.AbbreviatedValue("КОРР", "Корректирующая");
                case 2:
                    return new PFRDocument.AbbreviatedValue("ОТМН", "Отменяющая");
                default:
                    throw new ArgumentException(string.Format("Неизвестный тип формы: {0}", formTypeNumber), "formTypeNumber");
            }
        }
    }
}
