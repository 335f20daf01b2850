/*
 * Determines the tax-office recipients used when an FNS-534 report goes to the check service. The
 * report document is loaded and cast to a LandaNexFnsDocument, and its MRI code is checked against
 * the account's. The recipients are then built from the form's IFNS code plus either the form's
 * MRI code or the account's.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.MNSReport;
using TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns.Fns534
{
    public class Fns534ReportRecipientsRetriever : IFns534ReportRecipientsRetriever
    {
        public Fns534ReportRecipientsRetriever(
            IFormatsDocumentGetter formatsDocumentGetter,
            IFnsDocumentMriCodeChecker mriCodeChecker)
        {
            this.formatsDocumentGetter = formatsDocumentGetter;
            this.mriCodeChecker = mriCodeChecker;
        }

        /// <summary>
        /// The form's MRI code is used only when the form reports that it supplied one. For
        /// example, a form without its own MRI code gets recipients made of its IFNS code and
        /// account.MriCode.
        /// </summary>
        public FnsRecipients GetRecipientsForCheckService(IAccount account, IFns534ReportDC dc)
        {
            var validatedFnsDocument = GetValidatedFnsDocument(account, dc);
            if (validatedFnsDocument.MriCodeProvidedByForm)
            {
                return new FnsRecipients(validatedFnsDocument.IfnsCode, validatedFnsDocument.MriCode);
            }
            return new FnsRecipients(validatedFnsDocument.IfnsCode, account.MriCode);
        }

        /// <summary>
        /// The cast throws if the form is not a LandaNexFnsDocument. The MRI check runs before any
        /// recipients are built.
        /// </summary>
        private LandaNexFnsDocument GetValidatedFnsDocument(IAccount account, IFns534ReportDC dc)
        {
            var report = formatsDocumentGetter.Get(dc.GetReport(), false);
            var fnsDocument = (LandaNexFnsDocument) report;
            mriCodeChecker.CheckMriCode(account.MriCode, fnsDocument);
            return fnsDocument;
        }

        private readonly IFormatsDocumentGetter formatsDocumentGetter;
        private readonly IFnsDocumentMriCodeChecker mriCodeChecker;
    }
}
