/*
 * Builds stylesheet parameters for a submission DC: taxpayer name and INN/KPP from the DC's
 * organization, and a one-line report description from the submission document. GetReportInfo
 * joins the form name, an optional PrizVidDok value and an optional period description into that
 * line.
 */
using System.Collections.Generic;
using System.Text;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Submission;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Submission.Documents;
using TelnoVik.GARLENOR.LandaNex.Core.Gui.PeriodDescriptors;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Xslt.DocumentInformations.Fns534Submission
{
    public class Fns534SubmissionXsltParamsExtractor : IFns534SubmissionXsltParamsExtractor
    {
        private const string XsltParamTaxPayerName = "NameNP";

        private const string XsltParamTaxPayerInnKpp = "INNNP";

        private const string XsltParamReportDescription = "ReportInfo";

        public Dictionary<string, object> GetParams([NotNull] IFns534SubmissionDC dc)
        {
            var result = new Dictionary<string, object>();
            // Without an organization, both taxpayer keys are left out of the dictionary entirely
            // rather than set to empty strings.
            if (dc.Organization != null)
            {
                result[XsltParamTaxPayerName] = dc.Organization.Title;
                result[XsltParamTaxPayerInnKpp] = dc.Organization.GetInnKpp().ToString();
            }
            var submission = dc.GetSubmission();
            // The report description key is always present, whether or not an organization is set.
            result[XsltParamReportDescription] = GetReportInfo(submission);
            return result;
        }

        private string GetReportInfo(IFns534SubmissionDocument submission)
        {
            // Parts are joined with "; " and empty parts are skipped together with their
            // separator. Form name "A", PrizVidDok "B" and period "C" give "A; B; за C". With
            // empty PrizVidDok and period the result is just "A".
            var reportInfo = new StringBuilder(submission.FormName);
            if (!string.IsNullOrEmpty(submission.PrizVidDok))
                reportInfo.Append("; " + submission.PrizVidDok);
            var period = PeriodDescription.GetDescription(submission.ReportingPeriodStart, submission.ReportingPeriodFinish);
            if (!string.IsNullOrEmpty(period))
                reportInfo.Append("; за " + period);
            return reportInfo.ToString();
        }
    }
}
