/*
 * Builds the Extern API report description for an FNS 534 circulation from the report, its account
 * and the report's formats document. The recipient is the account's MRI code when the account has
 * one. The final recipient is the report's IdPol, and the version, correction number, period
 * bounds and period code come from the formats document.
 */
using System;
using KE.API.TransportObjects.DocflowDescriptions;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Data.MNSReport;
using TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns.ExternApiFns534
{
    public class ExternReportDescriptionFactory : IDocflowDescriptionFactory<ExternReportDescription, IFns534ReportDC>
    {
        private readonly IFormatsDocumentGetter formatsDocumentGetter;

        public ExternReportDescriptionFactory(IFormatsDocumentGetter formatsDocumentGetter)
        {
            this.formatsDocumentGetter = formatsDocumentGetter;
        }

        public KE.API.TransportObjects.DocflowDescriptions.ExternReportDescription CreateDescription(IFns534ReportDC dc)
        {
            IReport report = dc.GetReport();
            IAccount account = dc.GetAccount();
            // The cast assumes the formats getter returns a LandaNexFnsDocument for FNS reports. Any
            // other type throws InvalidCastException.
            LandaNexFnsDocument fnsDocument = (LandaNexFnsDocument)formatsDocumentGetter.Get(report, true);
            int gfv = fnsDocument.Gfv;
            string reportingPeriodCode = fnsDocument.AdditionalProperties.ReportingPeriodCode;
            // The recipient stays null when the account has no MRI code.
            string recipient = account.HasMriCode ? account.MriCode : null;
            string idPol = report.IdPol;
            int correctionNumber = GetCorrectionNumber(fnsDocument);
            LandaNexDatePeriod reportingPeriod = fnsDocument.ReportingPeriod;
            return new KE.API.TransportObjects.DocflowDescriptions.ExternReportDescription
            {
                Recipient = recipient,
                FinalRecipient = idPol,
                GFV = gfv,
                CorrectionNumber = correctionNumber,
                PeriodBegin = reportingPeriod?.Begin ?? DateTime.MinValue,
                PeriodEnd = reportingPeriod?.End ?? DateTime.MinValue,
                PeriodCode = reportingPeriodCode
            };
        }

        /// <summary>
        /// A null or empty correction number counts as 0, so "" gives 0 and "2" gives 2. Any
        /// non-numeric text makes int.Parse throw FormatException, which aborts building the
        /// description.
        /// </summary>
        private static int GetCorrectionNumber(LandaNexFnsDocument fnsDocument)
        {
            string correctionNumber = fnsDocument.AdditionalProperties.CorrectionNumber;
            if (string.IsNullOrEmpty(correctionNumber))
            {
                return 0;
            }
            return int.Parse(correctionNumber);
        }
    }
}
