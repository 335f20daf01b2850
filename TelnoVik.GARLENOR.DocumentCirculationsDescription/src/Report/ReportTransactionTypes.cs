/*
 * Builds the fourteen transaction types of a report circulation type, each bound through the
 * inherited DCType member. TransactionType equality goes by name and circulation type name, so
 * each string here is the identity of its transaction type and must stay unique within this set.
 */
namespace TelnoVik.GARLENOR.DocumentCirculationsDescription.Report
{
    /// <summary>
    /// Класс, включающий описание типов транзакций, которые могут существовать в документообороте "Отчетности".
    /// </summary>
    public class ReportTransactionTypes : TransactionTypes
    {
        public readonly TransactionType ReportSignature;
        public readonly TransactionType CommentSignature;
        public readonly TransactionType ConfirmationSignature;
        public readonly TransactionType ConfirmationOrganizationSignature;
        public readonly TransactionType Protocol;
        public readonly TransactionType Report;
        public readonly TransactionType ProtocolSignature;
        public readonly TransactionType ProtocolConfirmation;
        public readonly TransactionType Confirmation;
        public readonly TransactionType ReportForChecking;
        public readonly TransactionType ProviderProtocol;
        public readonly TransactionType FinalInspectionProtocol;
        public readonly TransactionType FinalInspectionProtocolSignature;
        public readonly TransactionType ReportFinalInspectionSignature;

        public ReportTransactionTypes(DCType dcType) : base(dcType)
        {
            // The two-argument constructor means not compressed and logged; eleven of the fourteen
            // types use it. Several field names differ from their strings, for example Protocol is
            // "reportProtocol", so trace data by the string.
            ReportSignature = new TransactionType("reportSignature", DCType);
            CommentSignature = new TransactionType("reportCommentSignature", DCType);
            ConfirmationSignature = new TransactionType("reportConfirmationSignature", DCType);
            ConfirmationOrganizationSignature = new TransactionType("reportConfirmationOrganizationSignature", DCType);
            Protocol = new TransactionType("reportProtocol", DCType);
            // Report is the only type here that is both compressed when sent and logged.
            Report = new TransactionType("report", true, DCType, true);
            ProtocolSignature = new TransactionType("reportProtocolSignature", DCType);
            ProtocolConfirmation = new TransactionType("reportProtocolConfirmation", DCType);
            Confirmation = new TransactionType("reportConfirmation", DCType);
            // ReportForChecking and ProviderProtocol are compressed when sent but not logged.
            ReportForChecking = new TransactionType("reportForChecking", true, DCType, false);
            ProviderProtocol = new TransactionType("reportProviderProtocol", true, DCType, false);
            FinalInspectionProtocol = new TransactionType("finalInspectionProtocol", DCType);
            FinalInspectionProtocolSignature = new TransactionType("finalInspectionProtocolSignature", DCType);
            ReportFinalInspectionSignature = new TransactionType("reportFinalInspectionSignature", DCType);
        }
    }
}
