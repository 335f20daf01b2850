using System.Xml;

namespace TelnoVik.GARLENOR.DOM.Documents.PFR
{
    /// <summary>
    /// СЗВ-М: the insurer's short name and a one-month period (ОтчетныйПериод/Месяц and
    /// КалендарныйГод); the form type is text (ТипФормы), so no type number is read.
    /// </summary>
    internal class SzvmEdPfrCommonDataReader : OdvEdPfrCommonDataReaderBase
    {
        public SzvmEdPfrCommonDataReader(string formName, XmlElement elementBunch, EdPfrData edPfrData, XPath xpath, XPathValueGetter xPathValueGetter)
            : base(formName, elementBunch, edPfrData, xpath, xPathValueGetter)
        {
        }

        protected override XPath FormTypeNumberXPath { get { return null; } }
        protected override XPath ReportingPeriodYearXPath { get { return xpath.New().AppendLocalName("ОтчетныйПериод").AppendLocalName("КалендарныйГод"); } }
        protected override XPath OrganizationNameXPath { get { return xpath.New().AppendLocalName("Страхователь").AppendLocalName("НаименованиеКраткое"); } }

        protected override ReportingPeriod GetReportingPeriod(int reportingPeriodYear)
        {
            var month = xPathValueGetter.SafeGetInt(elementBunch, xpath.New().AppendLocalName("ОтчетныйПериод").AppendLocalName("Месяц"));
            return ReportingPeriod.CreateMonth(month, reportingPeriodYear);
        }

        protected override PFRDocument.AbbreviatedValue GetFormType(int formTypeNumber)
        {
            return SzvFormTypes.Get(formTypeNumber);
        }
    }
}
