/*
 * Read-only record of what a package description states: the four parties, the
 * document-circulation id and type, the transaction type, the format version, the cryptography
 * type, an optional server timestamp and one DocumentDescription per document. The deserializers
 * fill it from the parsed description XML. They then use it to open each document's content and
 * signature entries and to build a Package.
 */
using System;

namespace TelnoVik.GARLENOR.Channel
{
    /// <summary>
    /// Описание пакета обмена информацией отталкивается от веб-сервисов, которые на нестандартное описание пакета отвечают ошибкой.
    /// </summary>
    public class PackageDescription
    {
		/// <summary>
		/// Public constructor. Its parameter order differs from Package's: initial sender and final
		/// recipient come first, and dcID comes before dcType. It chains with no server timestamp.
		/// </summary>
		public PackageDescription(
			Subject initialSender,
			Subject finalRecipient,
			Subject immediateSender,
			Subject immediateRecipient,
			Guid dcID,
			string dcType,
			string transactionType,
			string formatVersion,
			string cryptographyType,
			DocumentDescription[] documents)
			: this(initialSender, finalRecipient, immediateSender, immediateRecipient, dcID, dcType, transactionType, formatVersion, cryptographyType, documents, null)
		{
		}

		/// <summary>
		/// Internal, so only this assembly can supply a server timestamp; the OTP deserializer
		/// passes the one it parsed from the description.
		/// </summary>
		internal PackageDescription(
            Subject initialSender,
            Subject finalRecipient,
            Subject immediateSender,
            Subject immediateRecipient,
            Guid dcId,
            string dcType,
            string transactionType,
            string formatVersion,
            string cryptographyType,
            DocumentDescription[] documents,
			DateTime? serverTimestamp)
        {
            this.initialSender = initialSender;
            this.finalRecipient = finalRecipient;
            this.immediateSender = immediateSender;
            this.immediateRecipient = immediateRecipient;
            this.dcId = dcId;
            this.dcType = dcType;
            this.transactionType = transactionType;
            this.formatVersion = formatVersion;
            this.cryptographyType = cryptographyType;
            // The documents array is stored by reference, without a copy.
            this.documents = documents;
        	this.serverTimestamp = serverTimestamp;
        }

        public Subject InitialSender
        {
            get { return initialSender; }
        }

        public Subject FinalRecipient
        {
            get { return finalRecipient; }
        }

        public Subject ImmediateSender
        {
            get { return immediateSender; }
        }

        public Subject ImmediateRecipient
        {
            get { return immediateRecipient; }
        }

        public Guid DCId
        {
            get { return dcId; }
        }

        public string DCType
        {
            get { return dcType; }
        }

        public string TransactionType
        {
            get { return transactionType; }
        }

        public string FormatVersion
        {
            get { return formatVersion; }
        }

        public string CryptographyType
        {
            get { return cryptographyType; }
        }

        public DocumentDescription[] Documents
        {
            get { return documents; }
        }

		/// <summary>
		/// Null when the record was built through the public constructor, or when the description
		/// carried no arrival timestamp.
		/// </summary>
		public DateTime? ServerTimestamp
		{
			get { return serverTimestamp; }
		}

		private readonly Subject initialSender;
        private readonly Subject finalRecipient;
        private readonly Subject immediateSender;
        private readonly Subject immediateRecipient;
        private readonly Guid dcId;
        private readonly string dcType;
        private readonly string transactionType;
        private readonly string formatVersion;
        private readonly string cryptographyType;
        private readonly DocumentDescription[] documents;
		private readonly DateTime? serverTimestamp;
	}
}
