
/*
 * Defines the circulation named "MNSIon" with a true flag, as AccountSuspensionDCType does. Its
 * constructor builds document and transaction catalogues tied to this instance.
 */
namespace TelnoVik.GARLENOR.DocumentCirculationsDescription.Ion
{
    public class IonDCType : DCType
    {
        public IonDCType()
            : base("MNSIon", true)
        {
            documentTypes = new IonDocumentTypes(this);
            transactionTypes = new IonTransactionTypes(this);
        }

        public IonDocumentTypes DocumentTypes { get { return documentTypes; } }
        public IonTransactionTypes TransactionTypes { get { return transactionTypes; } }

        private IonDocumentTypes documentTypes;
        private IonTransactionTypes transactionTypes;
    }
}
