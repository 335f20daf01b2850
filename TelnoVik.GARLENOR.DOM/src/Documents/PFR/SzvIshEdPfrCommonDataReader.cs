/*
 * Plugs СЗВ-ИСХ into the ОДВ-style common data reader, overriding only the form type mapping:
 * SzvFormTypes turns 0 into original, 1 into correcting and throws ArgumentException for any other
 * number.
 */
using System.Xml;

namespace TelnoVik.GARLENOR.DOM.Documents.PFR
{
    /// <summary>
    /// СЗВ-ИСХ: insurer and period as in the other ОДВ-style forms.
    /// </summary>
    internal class SzvIshEdPfrCommonDataReader : OdvEdPfrCommonDataReaderBase
    {
        public SzvIshEdPfrCommonDataReader(string formName, XmlElement elementBunch, EdPfrData edPfrData, XPath xpath, XPathValueGetter xPathValueGetter)
            : base(formName, elementBunch, edPfrData, xpath, xPathValueGetter)
        {
        }

        protected override PFRDocument.AbbreviatedValue GetFormType(int formTypeNumber)
        {
            return SzvFormTypes.Get(formTypeNumber);
        }
    }
}
