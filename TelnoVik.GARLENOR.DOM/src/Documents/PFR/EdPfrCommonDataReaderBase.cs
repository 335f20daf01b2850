/*
 * Builds a CommonData header from an ED PFR form element as a template method. Subclasses supply
 * the XPaths for the registration number, form-type number, year, organization name, INN and KPP.
 * They also map the year to a reporting period and the form-type number to a form type and a
 * correction type. ReadCommonData reads the values and fills the fixed ED PFR defaults. The
 * EdPfrData passed in must already hold the document GUID and timestamp, because the file name is
 * built from them.
 */
using System;
using System.Xml;

using TelnoVik.GARLENOR.DOM.Documents.PFR.Tools;

namespace TelnoVik.GARLENOR.DOM.Documents.PFR
{
    internal abstract class EdPfrCommonDataReaderBase : IEdPfrCommonDataReader
    {
        protected readonly EdPfrData edPfrData;
        protected readonly XmlElement elementBunch;
        protected readonly string formName;
        protected readonly XPath xpath;
        protected readonly XPathValueGetter xPathValueGetter;

        protected EdPfrCommonDataReaderBase(string formName, XmlElement elementBunch, EdPfrData edPfrData, XPath xpath, XPathValueGetter xPathValueGetter)
        {
            this.formName = formName;
            this.elementBunch = elementBunch;
            this.edPfrData = edPfrData;
            this.xpath = xpath;
            this.xPathValueGetter = xPathValueGetter;
        }

        protected abstract XPath RegNumberXPath { get; }
        protected abstract XPath FormTypeNumberXPath { get; }
        protected abstract XPath ReportingPeriodYearXPath { get; }
        protected abstract XPath OrganizationNameXPath { get; }
        protected abstract XPath InnXPath { get; }
        protected abstract XPath KppXPath { get; }

        protected abstract ReportingPeriod GetReportingPeriod(int reportingPeriodYear);
        protected abstract PFRDocument.AbbreviatedValue GetFormType(int formTypeNumber);
        protected abstract PFRDocument.AbbreviatedValue GetCorrectionType(int formTypeNumber);

        public CommonData ReadCommonData()
        {
            var regNumber = xPathValueGetter.SafeGetString(elementBunch, RegNumberXPath);
            // If a subclass returns a null FormTypeNumberXPath, nothing is read and the number is
            // 0. That number then flows into both GetFormType and GetCorrectionType.
            var formTypeNumber = SafeGetOrDefault(FormTypeNumberXPath, xp => xPathValueGetter.SafeGetInt(elementBunch, xp));
            // The year is read once and used twice: to build ReportingPeriod and as
            // CalculatingPeriod.
            var reportingPeriodYear = xPathValueGetter.SafeGetInt(elementBunch, ReportingPeriodYearXPath);
            // The document count is fixed at 1 and the batch and unit numbers at 0 for every
            // header built here.
            return new CommonData
                       {
                           Format = PfrFormat.FormatEDPFR,
                           FileName = GetFileName(regNumber),
                           FormName = formName,
                           QuantityOfDocuments = 1,
                           BatchNumber = 0,
                           UnitBatchNumber = 0,
                           PFRRegistrationNumber = regNumber,
                           EmployerName = xPathValueGetter.SafeGetString(elementBunch, OrganizationNameXPath),
                           Inn = xPathValueGetter.SafeGetString(elementBunch, InnXPath),
                           Kpp = xPathValueGetter.SafeGetString(elementBunch, KppXPath),
                           UnitNumber = 0,
                           ReportingPeriod = GetReportingPeriod(reportingPeriodYear),
                           CalculatingPeriod = reportingPeriodYear,
                           FormType = GetFormType(formTypeNumber),
                           CorrectionType = GetCorrectionType(formTypeNumber),
                       };
        }

        private T SafeGetOrDefault<T>(XPath path, Func<XPath, T> getValue)
        {
            return path == null ? default(T) : getValue(path);
        }

        private string GetFileName(string regNumber)
        {
            // The region code is the first seven characters of the registration number, e.g.
            // "1234567890" gives "1234567". A shorter or null number gives a null region code.
            var regionCode = regNumber != null && regNumber.Length >= 7
                                 ? regNumber.Substring(0, 7)
                                 : null;
            return EdPfrFilenameGenerator.Generate(regionCode, formName, regNumber, edPfrData.DocumentDateTime, edPfrData.DocumentId);
        }
    }
}
