/*
 * Defines the DCType named "GnivcReport", passing false for isToBeLogged. It creates its
 * document-type and transaction-type sets and then replaces the default cryptography type.
 */
using TelnoVik.GARLENOR.DocumentCirculationsDescription.Cryptography;

namespace TelnoVik.GARLENOR.DocumentCirculationsDescription.GnivcReport
{
    public class GnivcReportDCType : DCType
    {
        public GnivcReportDCType() : base("GnivcReport", false)
        {
            documentTypes = new GnivcReportDocumentTypes(this);
            transactionTypes = new GnivcReportTransactionTypes(this);
            // Runs after the DCType constructor, which C# guarantees, so this value replaces the
            // default set there.
            DefaultCryptographyType = CryptographyTypes.Gnivc;
        }

        #region Свойства

        public GnivcReportDocumentTypes DocumentTypes { get { return documentTypes; } }

        public GnivcReportTransactionTypes TransactionTypes { get { return transactionTypes; } }

        #endregion

        #region Поля

        private GnivcReportDocumentTypes documentTypes;
        private GnivcReportTransactionTypes transactionTypes;

        #endregion
    }
}
