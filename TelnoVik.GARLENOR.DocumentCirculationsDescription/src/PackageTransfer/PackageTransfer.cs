/*
 * Records one package transfer: its own identifier, the circulation it belongs to, its transaction
 * type, the initial sender and final recipient, and a time, all set in a constructor and read-only
 * afterwards.
 */
using System;

namespace TelnoVik.GARLENOR.DocumentCirculationsDescription.PackageTransfer
{
    /// <summary>
    /// Передача пакета.
    /// </summary>
    public class PackageTransfer
    {
        // для ускорения десериализации
        protected PackageTransfer() {}
        
        /// <summary>
        /// Takes the identifier and time from the caller, which suits rebuilding a transfer whose
        /// values are already known; the dcId argument becomes DocumentCirculationId.
        /// </summary>
        public PackageTransfer(Guid dcId, TransactionType transactionType, SubjectDescription initialSender, SubjectDescription finalRecipient, DateTime dateTime, Guid id)
        {
            this.documentCirculationId = dcId;
            this.transactionType = transactionType;
            this.initialSender = initialSender;
            this.finalRecipient = finalRecipient;
            this.dateTime = dateTime;
            this.id = id;
        }

        /// <summary>
        /// Stamps the current UTC time and a fresh Guid, so two transfers made with equal arguments
        /// still get different identifiers.
        /// </summary>
        public PackageTransfer(Guid dcId, TransactionType transactionType, SubjectDescription initialSender, SubjectDescription finalRecipient)
            : this(dcId, transactionType, initialSender, finalRecipient, DateTime.UtcNow, Guid.NewGuid())
        {
        }
		    
        public Guid Id
        {
            get { return id; }
        }

        public Guid DocumentCirculationId
        {
            get { return documentCirculationId; }
        }

        public TransactionType TransactionType
        {
            get { return transactionType; }
        }

        public SubjectDescription InitialSender
        {
            get { return initialSender; }
        }

        public SubjectDescription FinalRecipient
        {
            get { return finalRecipient; }
        }

        public DateTime DateTime
        {
            get { return dateTime; }
        }

        private Guid id;
        private Guid documentCirculationId;
        private TransactionType transactionType;
        private SubjectDescription initialSender;
        private SubjectDescription finalRecipient;
        private DateTime dateTime;
    }
}
