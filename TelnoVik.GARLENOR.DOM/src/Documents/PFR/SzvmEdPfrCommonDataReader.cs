/*
 * Adapts the ОДВ-style base reader to СЗВ-М by overriding its path properties and hooks, so the
 * base's common-data read picks up the short organization name, the calendar year and a monthly
 * period. The month and the ТипФормы text are both read relative to elementBunch, the bunch
 * element handed to the base constructor.
 */
using System;
using System.Xml;

namespace TelnoVik.GARLENOR.DOM.Documents.PFR
{
    /// <summary>
    /// СЗВ-М: the insurer's short name and a one-month period (ОтчетныйПериод/Месяц and
    /// КалендарныйГод); the form type is text (ТипФормы: ИСХД, ДОП or ОТМН, in any case), so no type number
    /// is read and the text is mapped instead.
    /// </summary>
    internal class SzvmEdPfrCommonDataReader : OdvEdPfrCommonDataReaderBase
    {
        public SzvmEdPfrCommonDataReader(string formName, XmlElement elementBunch, EdPfrData edPfrData, XPath xpath, XPathValueGetter xPathValueGetter)
            : base(formName, elementBunch, edPfrData, xpath, xPathValueGetter)
        {
        }

        /// <summary>
        /// Returns null because СЗВ-М has no form type number, so GetFormType ignores its argument
        /// and reads ТипФормы instead.
        /// </summary>
        protected override XPath FormTypeNumberXPath { get { return null; } }
        protected override XPath ReportingPeriodYearXPath { get { return xpath.New().AppendLocalName("ОтчетныйПериод").AppendLocalName("КалендарныйГод"); } }
        protected override XPath OrganizationNameXPath { get { return xpath.New().AppendLocalName("Страхователь").AppendLocalName("НаименованиеКраткое"); } }

        protected override ReportingPeriod GetReportingPeriod(int reportingPeriodYear)
        {
            // SafeGetInt gives 0 for a missing or non-numeric Месяц, and CreateMonth then returns
            // null; a month of 13 also gives null.
            var month = xPathValueGetter.SafeGetInt(elementBunch, xpath.New().AppendLocalName("ОтчетныйПериод").AppendLocalName("Месяц"));
            return ReportingPeriod.CreateMonth(month, reportingPeriodYear);
        }

        protected override PFRDocument.AbbreviatedValue GetFormType(int formTypeNumber)
        {
            var formType = xPathValueGetter.SafeGetString(elementBunch, xpath.New().AppendLocalName("ТипФормы"));
            // Upper-casing lets "исхд" or "Доп" match; a missing ТипФормы leaves null, which falls
            // through to the default case and throws ArgumentException.
            switch(formType == null ? null : formType.ToUpperInvariant())
            {
                case "ИСХД":
                    return new PFRDocument.AbbreviatedValue("ИСХД", "Исходная");
                case "ДОП":
                    return new PFRDocument.AbbreviatedValue("ДОП", "Дополняющая");
                case "ОТМН":
                    return new PFRDocument.AbbreviatedValue("ОТМН", "Отменяющая");
                default:
                    throw new ArgumentException(string.Format("Неизвестный тип формы: {0}", formType), "formType");
            }
        }
    }
}
