/*
 * Builds the named parameters handed to FNS report stylesheets from a report circulation. When an
 * organization is set, it adds the organization's title and its GetInnKpp text; for Fns534
 * circulations only, it also adds a one-line report description.
 */
using System.Collections.Generic;
using System.Text;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Gui.PeriodDescriptors;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Xslt.DocumentInformations.Fns534
{
    public class FnsReportXsltParamsExtractor : IFnsReportXsltParamsExtractor
    {
        public Dictionary<string, object> GetParams(IFnsReportDC dc)
        {
            var xsltParams = new Dictionary<string, object>();
            // With no organization, both keys are left out of the dictionary rather than set to
            // empty.
            if (dc.Organization != null)
            {
                xsltParams[XsltParamTaxPayerName] = dc.Organization.Title;
                xsltParams[XsltParamTaxPayerInnKpp] = dc.Organization.GetInnKpp().ToString();
            }
            if (dc is IFns534ReportDC)
            {
                var report = dc.GetReport();
                xsltParams[XsltParamReportDescription] = GetReportInfo(report);
            }

            return xsltParams;
        }

        /// <summary>
        /// Joins form name, PrizVidDok and period with "; ", dropping empty parts after the form
        /// name. For example, form F, PrizVidDok P and period Q give "F; P; за Q", and an empty
        /// PrizVidDok gives "F; за Q".
        /// </summary>
        private string GetReportInfo(TelnoVik.GARLENOR.LandaNex.Core.Data.MNSReport.IReport report)
        {
            var reportDescription = new StringBuilder(report.FormName);
            if (!string.IsNullOrEmpty(report.PrizVidDok))
                reportDescription.Append("; " + report.PrizVidDok);

            var period = PeriodDescription.GetDescription(report.ReportingPeriodStart, report.ReportingPeriodFinish);
            if (!string.IsNullOrEmpty(period))
                reportDescription.Append("; за " + period);
            return reportDescription.ToString();
        }

        private const string XsltParamTaxPayerName = "NameNP";
        private const string XsltParamTaxPayerInnKpp = "INNNP";
        private const string XsltParamReportDescription = "ReportInfo";
    }
}
