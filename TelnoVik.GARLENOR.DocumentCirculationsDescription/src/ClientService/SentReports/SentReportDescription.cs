/*
 * Describes one sent report: when it was received and confirmed, the circulation it belongs to,
 * the organization and final recipient identifiers, the form name and type, and the report file
 * name, all fixed at construction.
 */
using System;

namespace TelnoVik.GARLENOR.DocumentCirculationsDescription.ClientService.SentReports
{
    public class SentReportDescription
    {
        /// <summary>
        /// Stores every argument unchanged; five of the eight are strings, and formName,
        /// formInfType, reportFileName and finalRecipientId come in a row, so a swap there compiles
        /// silently.
        /// </summary>
        public SentReportDescription(DateTime reportReceiptUTCDateTime, Guid dcId, string organizationId, DateTime reportConfirmationDateTime, string formName, string formInfType, string reportFileName, string finalRecipientId)
        {
            this.reportReceiptUTCDateTime = reportReceiptUTCDateTime;
            this.dcId = dcId;
            this.organizationId = organizationId;
            this.reportConfirmationDateTime = reportConfirmationDateTime;
            this.formName = formName;
            this.formInfType = formInfType;
            this.reportFileName = reportFileName;
            this.finalRecipientId = finalRecipientId;
        }

        /// <summary>
        /// Private, so only this class or reflection can call it; the Guid is then empty, the
        /// strings null and both times DateTime.MinValue.
        /// </summary>
        private SentReportDescription()
        {
        }

        public DateTime ReportReceiptUTCDateTime
        {
            get { return reportReceiptUTCDateTime; }
        }

        public Guid DCId
        {
            get { return dcId; }
        }

        public string OrganizationId
        {
            get { return organizationId; }
        }

        public DateTime ReportConfirmationDateTime
        {
            get { return reportConfirmationDateTime; }
        }

        public string FormName
        {
            get { return formName; }
        }

        public string FormInfType
        {
            get { return formInfType; }
        }

        public string ReportFileName
        {
            get { return reportFileName; }
        }

        public string FinalRecipientId
        {
            get { return finalRecipientId; }
        }

        private DateTime reportReceiptUTCDateTime;
        private Guid dcId;
        private string organizationId;
        private DateTime reportConfirmationDateTime;
        private string formName;
        private string formInfType;
        private string reportFileName;
        private string finalRecipientId;
    }
}
