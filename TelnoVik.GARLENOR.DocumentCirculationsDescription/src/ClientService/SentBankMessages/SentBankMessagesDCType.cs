/*
 * Describes the sent-bank-messages circulation and one record of a sent message. The circulation
 * type registers itself under the name SentBankMessages with a false flag. It then builds its
 * document and transaction type sets, handing each a reference to itself so every type it lists
 * points back to this circulation. The description class is a read-only record of nine values
 * fixed at construction.
 */
using System;

namespace TelnoVik.GARLENOR.DocumentCirculationsDescription.ClientService.SentBankMessages
{
    public class SentBankMessagesDCType : DCType
    {
        public SentBankMessagesDCType()
            : base("SentBankMessages", false)
        {
            // Both sets receive this while construction is still under way. Until these two
            // assignments finish, the DocumentTypes and TransactionTypes properties return null.
            documentTypes = new SentBankMessagesDocumentTypes(this);
            transactionTypes = new SentBankMessagesTransactionTypes(this);
        }

        public SentBankMessagesDocumentTypes DocumentTypes
        {
            get { return documentTypes; }
        }

        public SentBankMessagesTransactionTypes TransactionTypes
        {
            get { return transactionTypes; }
        }

        private SentBankMessagesDocumentTypes documentTypes;
        private SentBankMessagesTransactionTypes transactionTypes;
    }

    public class SentBankMessageDescription
    {
        public SentBankMessageDescription(DateTime receiptUTCDateTime, Guid dcId, string organizationId, DateTime confirmationDateTime, string formName, string formInfType, string fileName, string extraInfo, string finalRecipientId)
        {
            // The receipt time is stored as given, and the UTC in its name is neither checked nor
            // converted here. The same holds for the confirmation time.
            this.receiptUTCDateTime = receiptUTCDateTime;
            this.dcId = dcId;
            this.organizationId = organizationId;
            this.confirmationDateTime = confirmationDateTime;
            this.formName = formName;
            this.formInfType = formInfType;
            this.fileName = fileName;
            this.extraInfo = extraInfo;
            this.finalRecipientId = finalRecipientId;
        }

        public Guid DCId { get { return dcId; } }
        public string OrganizationId { get { return organizationId; } }
        public DateTime ReceiptUTCDateTime { get { return receiptUTCDateTime; } }
        public DateTime ConfirmationDateTime { get { return confirmationDateTime; } }
        public string FormName { get { return formName; } }
        public string FormInfType { get { return formInfType; } }
        public string FileName { get { return fileName; } }
        public string ExtraInfo { get { return extraInfo; } }
        public string FinalRecipientId { get { return finalRecipientId; } }

        /// <summary>
        /// Reachable from outside the class only by reflection; it leaves every field at its
        /// default.
        /// </summary>
        private SentBankMessageDescription()
        {
        }

        private DateTime receiptUTCDateTime;
        private Guid dcId;
        private string organizationId;
        private DateTime confirmationDateTime;
        private string formName;
        private string formInfType;
        private string fileName;
        private string extraInfo;
        private string finalRecipientId;
    }
}
