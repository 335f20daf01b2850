/*
 * Defines the ten transaction types of the Gnivc report circulation. Each is created from a fixed
 * name string and the inherited circulation type, and callers use the fields rather than the
 * names.
 */
namespace TelnoVik.GARLENOR.DocumentCirculationsDescription.GnivcReport
{
    public class GnivcReportTransactionTypes : TransactionTypes
    {
        public readonly TransactionType Report;
        public readonly TransactionType Confirmation;
        public readonly TransactionType ConfirmationReceipt;
        public readonly TransactionType ReportReceipt;
        public readonly TransactionType SavedReportReceipt;
        public readonly TransactionType Protocol;
        public readonly TransactionType ProtocolReceipt;
        public readonly TransactionType InspectionConfirmation;
        public readonly TransactionType Notification;
        public readonly TransactionType SavedNotification;

        public GnivcReportTransactionTypes(DCType dcType)
            : base(dcType)
        {
            // All ten use the two-argument constructor, so none of them sets the extra flags that
            // the four-argument form takes elsewhere.
            Report = new TransactionType("report", DCType);
            Confirmation = new TransactionType("confirmation", DCType);
            ConfirmationReceipt = new TransactionType("confirmationReceipt", DCType);
            ReportReceipt = new TransactionType("reportReceipt", DCType);
            // SavedReportReceipt and SavedNotification are separate types with their own names,
            // not aliases of ReportReceipt and Notification.
            SavedReportReceipt = new TransactionType("savedReportReceipt", DCType);
            Protocol = new TransactionType("protocol", DCType);
            ProtocolReceipt = new TransactionType("protocolReceipt", DCType);
            InspectionConfirmation = new TransactionType("inspectionConfirmation", DCType);
            Notification = new TransactionType("notification", DCType);
            SavedNotification = new TransactionType("savedNotification", DCType);
        }
    }
}
