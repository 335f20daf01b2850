/*
 * Defines the circulation named "Report" with a true flag. Its constructor builds the document and
 * transaction catalogues bound to this instance, then sets the default cryptography type to
 * Capicom, as GnivcLetterDCType does with Gnivc.
 */
using TelnoVik.GARLENOR.DocumentCirculationsDescription.Cryptography;
using TelnoVik.GARLENOR.DocumentCirculationsDescription.ObjectSerialization;

namespace TelnoVik.GARLENOR.DocumentCirculationsDescription.Report
{
    public class ReportDCType : DCType
    {
        public ReportDCType()
            : base("Report", true)
        {
            this.reportDocumentTypes = new ReportDocumentTypes(this);
            this.reportTransactionTypes = new ReportTransactionTypes(this);
            this.DefaultCryptographyType = CryptographyTypes.Capicom;
        }

        public ReportDocumentTypes DocumentTypes { get { return reportDocumentTypes; } }
        public ReportTransactionTypes TransactionTypes { get { return reportTransactionTypes; } }

        private ReportDocumentTypes reportDocumentTypes;
        private ReportTransactionTypes reportTransactionTypes;
    }
}
