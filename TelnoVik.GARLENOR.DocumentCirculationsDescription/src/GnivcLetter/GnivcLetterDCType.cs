/*
 * Defines the circulation named "GnivcLetter" with a false flag. The constructor builds its
 * document and transaction catalogues bound to this instance, then sets its default cryptography
 * type to Gnivc.
 */
using TelnoVik.GARLENOR.DocumentCirculationsDescription.Cryptography;

namespace TelnoVik.GARLENOR.DocumentCirculationsDescription.GnivcLetter
{
    public class GnivcLetterDCType : DCType
    {
        public GnivcLetterDCType()
            : base("GnivcLetter", false)
        {
            this.documentTypes = new GnivcLetterDocumentTypes(this);
            this.transactionTypes = new GnivcLetterTransactionTypes(this);
            // ReportDCType sets a default in the same way, with Capicom.
            this.DefaultCryptographyType = CryptographyTypes.Gnivc;
        }

        public GnivcLetterDocumentTypes DocumentTypes { get { return this.documentTypes; } }
        public GnivcLetterTransactionTypes TransactionTypes { get { return this.transactionTypes; } }

        private readonly GnivcLetterDocumentTypes documentTypes;
        private readonly GnivcLetterTransactionTypes transactionTypes;
    }
}
