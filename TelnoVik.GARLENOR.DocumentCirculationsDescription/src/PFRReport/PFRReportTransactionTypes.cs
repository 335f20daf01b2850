/*
 * Defines the four transaction types of the PFR report circulation from fixed names and the
 * inherited circulation type.
 */
namespace TelnoVik.GARLENOR.DocumentCirculationsDescription.PFRReport
{
    public class PFRReportTransactionTypes : TransactionTypes
    {
        public readonly TransactionType Report;
        public readonly TransactionType ReportAcknowledgement;
        public readonly TransactionType Protocol;
        public readonly TransactionType ReportProtocolSignature;

        public PFRReportTransactionTypes(DCType dcType)
            : base(dcType)
        {
            Report = new TransactionType("report", DCType);
            ReportAcknowledgement = new TransactionType("reportAcknowledgement", DCType);
            Protocol = new TransactionType("protocol", DCType);
            // The name string for this field is protocolReceipt, so name-based lookups must use
            // that string rather than the field name.
            ReportProtocolSignature = new TransactionType("protocolReceipt", DCType);
        }
    }
}
