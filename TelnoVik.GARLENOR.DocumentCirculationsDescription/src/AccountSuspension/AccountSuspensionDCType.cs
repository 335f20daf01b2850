/*
 * Describes the account-suspension document circulation, registered with the base type under
 * "MNSAccountSuspension" with a true flag, together with its document type catalogue. The DCType
 * constructor creates its document and transaction catalogues and passes itself to both, so each
 * document type belongs to this circulation. The catalogue exposes a closed Plain866 verdict and
 * an open Plain1251 confirmation as read-only fields.
 */
using TelnoVik.GARLENOR.DocumentCirculationsDescription.Cryptography;

namespace TelnoVik.GARLENOR.DocumentCirculationsDescription.AccountSuspension
{
    public class AccountSuspensionDocumentTypes : DocumentTypes
    {
        public readonly DocumentType Verdict; 
        public readonly DocumentType Confirmation;

        public AccountSuspensionDocumentTypes(DCType dcType)
        {
            this.Verdict = new DocumentType(dcType, "verdict", DocumentContentTypes.Plain866, isOpen: false);
            this.Confirmation = new DocumentType(dcType, "confirmation", DocumentContentTypes.Plain1251, isOpen: true);
        }
    }

    public class AccountSuspensionDCType : DCType
    {
        public AccountSuspensionDCType() : base("MNSAccountSuspension", true)
        {
            // This runs after the base constructor, so the catalogues receive an already
            // initialized DCType.
            accountSuspensionDocumentTypes = new AccountSuspensionDocumentTypes(this);
            accountSuspensionTransactionTypes = new AccountSuspensionTransactionTypes(this);
        }

        public AccountSuspensionDocumentTypes DocumentTypes
        {
            get { return this.accountSuspensionDocumentTypes; }
        }

        public AccountSuspensionTransactionTypes TransactionTypes
        {
            get { return this.accountSuspensionTransactionTypes; }
        }

        private AccountSuspensionDocumentTypes accountSuspensionDocumentTypes;
        private AccountSuspensionTransactionTypes accountSuspensionTransactionTypes;
    }
}
