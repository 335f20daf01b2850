/*
 * ODV-style header layout. Employer fields come from the Страхователь element, the year and period
 * code from ОтчетныйПериод, and the form-type number from Тип, all relative to the form element.
 */
using System.Xml;

namespace TelnoVik.GARLENOR.DOM.Documents.PFR
{
    internal abstract class OdvEdPfrCommonDataReaderBase : EdPfrCommonDataReaderBase
    {
        protected OdvEdPfrCommonDataReaderBase(string formName, XmlElement elementBunch, EdPfrData edPfrData, XPath xpath, XPathValueGetter xPathValueGetter)
            : base(formName, elementBunch, edPfrData, xpath, xPathValueGetter)
        {
        }

        protected override XPath RegNumberXPath { get { return xpath.New().AppendLocalName("Страхователь").AppendLocalName("РегНомер"); } }
        protected override XPath FormTypeNumberXPath { get { return xpath.New().AppendLocalName("Тип"); } }
        protected override XPath ReportingPeriodYearXPath { get { return xpath.New().AppendLocalName("ОтчетныйПериод").AppendLocalName("Год"); } }
        protected override XPath OrganizationNameXPath { get { return xpath.New().AppendLocalName("Страхователь").AppendLocalName("Наименование"); } }
        protected override XPath InnXPath { get { return xpath.New().AppendLocalName("Страхователь").AppendLocalName("ИНН"); } }
        protected override XPath KppXPath { get { return xpath.New().AppendLocalName("Страхователь").AppendLocalName("КПП"); } }

        protected override ReportingPeriod GetReportingPeriod(int reportingPeriodYear)
        {
            // The period code sits next to the year under ОтчетныйПериод. It is read as an int and
            // combined with the year by ReportingPeriod.CreateOdv1.
            var DocReportingPeriodStringCode = xPathValueGetter.SafeGetInt(elementBunch, xpath.New().AppendLocalName("ОтчетныйПериод").AppendLocalName("Код"));
            return ReportingPeriod.CreateOdv1(DocReportingPeriodStringCode, reportingPeriodYear);
        }

        protected override PFRDocument.AbbreviatedValue GetCorrectionType(int formTypeNumber)
        {
            // The correction type is the same fixed text for every form-type number, with an empty
            // abbreviation.
            return new PFRDocument.AbbreviatedValue("", "Не указан");
        }
    }
}
