/*
 * Supplies the ED PFR header layout that EdPfrReader uses for the РСВ-2 and РВ-3 forms. Each XPath
 * property names one element directly under the form element, and the base class's ReadCommonData
 * evaluates them against elementBunch.
 */
using System.Xml;

using TelnoVik.GARLENOR.DOM.Documents.PFR.Tools;

namespace TelnoVik.GARLENOR.DOM.Documents.PFR
{
    internal class EdPfrCommonDataReader : EdPfrCommonDataReaderBase
    {
        public EdPfrCommonDataReader(string formName, XmlElement elementBunch, EdPfrData edPfrData, XPath xpath, XPathValueGetter xPathValueGetter)
            : base(formName, elementBunch, edPfrData, xpath, xPathValueGetter)
        {
        }
        
        protected override XPath RegNumberXPath { get { return xpath.New().AppendLocalName("РегНомерПФР"); } }
        protected override XPath FormTypeNumberXPath { get { return xpath.New().AppendLocalName("НомерУточнения"); } }
        protected override XPath ReportingPeriodYearXPath { get { return xpath.New().AppendLocalName("КалендарныйГод"); } }
        protected override XPath OrganizationNameXPath { get { return xpath.New().AppendLocalName("НаименованиеОрганизации"); } }
        protected override XPath InnXPath { get { return xpath.New().AppendLocalName("ИНН"); } }
        protected override XPath KppXPath { get { return xpath.New().AppendLocalName("КПП"); } }

        protected override ReportingPeriod GetReportingPeriod(int reportingPeriodYear)
        {
            // The period code is read from КодОтчПериода, beside the year, and combined with the
            // year by ReportingPeriod.CreateEdpfr.
            var reportingPeriodCode = xPathValueGetter.SafeGetInt(elementBunch, xpath.New().AppendLocalName("КодОтчПериода"));
            return ReportingPeriod.CreateEdpfr(reportingPeriodCode, reportingPeriodYear);
        }

        protected override PFRDocument.AbbreviatedValue GetFormType(int formTypeNumber)
        {
            // Only zero counts as an original form; any other correction number, e.g. 1 or 5,
            // yields the corrective value.
            return formTypeNumber == 0
                       ? new PFRDocument.AbbreviatedValue("ИСХД", "Исходная")
                       : new PFRDocument.AbbreviatedValue("КОРР", "Корректирующая");
        }

        protected override PFRDocument.AbbreviatedValue GetCorrectionType(int formTypeNumber)
        {
            // There is no abbreviation; the correction number itself becomes the text, so 3 gives
            // ("", "3").
            return new PFRDocument.AbbreviatedValue("", formTypeNumber.ToString());
        }
    }
}
