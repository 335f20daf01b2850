/*
 * Plugs СЗВ-ТД into the ОДВ-style common data reader; GetFormType defers to SzvFormTypes, so only
 * numbers 0 (ИСХД) and 1 (КОРР) are accepted and others throw ArgumentException.
 */
using System.Xml;

namespace TelnoVik.GARLENOR.DOM.Documents.PFR
{
    /// <summary>
    /// СЗВ-ТД: insurer and period as in the other ОДВ-style forms.
    /// </summary>
    internal class SzvTdEdPfrCommonDataReader : OdvEdPfrCommonDataReaderBase
    {
        public SzvTdEdPfrCommonDataReader(string formName, XmlElement elementBunch, EdPfrData edPfrData, XPath xpath, XPathValueGetter xPathValueGetter)
            : base(formName, elementBunch, edPfrData, xpath, xPathValueGetter)
        {
        }

        protected override PFRDocument.AbbreviatedValue GetFormType(int formTypeNumber)
        {
            return SzvFormTypes.Get(formTypeNumber);
        }
    }
}
