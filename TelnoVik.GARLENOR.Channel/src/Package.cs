/*
 * Holds one exchange package: the immediate and initial sender, the immediate and final recipient,
 * the document-circulation type and id, labels for transaction, cryptography and format version,
 * an optional server timestamp, and the array of documents. The constructors set all state once
 * and expose it read-only; the shorter constructors chain down to the full one, filling in the
 * missing trailing values. The lookup methods scan the documents array linearly and match type
 * names with ordinal, case-sensitive string ==. Clone rebuilds the same package around a different
 * document set.
 */
using System;
using System.Collections.Generic;

namespace TelnoVik.GARLENOR.Channel
{
    public class Package
    {
        /// <summary>
        /// Chains with cryptographyType set to an empty string, formatVersion set to null and no
        /// server timestamp.
        /// </summary>
        public Package(
            Subject immediateSender,
            Subject immediateRecipient,
            Subject initialSender,
            Subject finalRecipient,
            string dcType,
            Guid dcId,
            string transactionType,
			PackageDocument[] packageDocuments)
			: this(
				immediateSender,
				immediateRecipient,
				initialSender,
				finalRecipient,
				dcType,
				dcId,
				transactionType,
				packageDocuments,
				"",
				null)
		{
		}
        /// <summary>
        /// Same as above, but keeps the given cryptographyType; formatVersion is null and the
        /// timestamp is absent.
        /// </summary>
        public Package(
            Subject immediateSender,
            Subject immediateRecipient,
            Subject initialSender,
            Subject finalRecipient,
            string dcType,
            Guid dcId,
            string transactionType,
            PackageDocument[] packageDocuments,
            string cryptographyType)
            : this(
                immediateSender,
                immediateRecipient,
                initialSender,
                finalRecipient,
                dcType,
                dcId,
                transactionType,
                packageDocuments,
                cryptographyType,
                null)
        {
        }

        /// <summary>
        /// Passes every value through and leaves the server timestamp null.
        /// </summary>
        public Package(
            Subject immediateSender,
            Subject immediateRecipient,
            Subject initialSender,
            Subject finalRecipient,
            string dcType,
            Guid dcId,
            string transactionType,
            PackageDocument[] packageDocuments,
            string cryptographyType,
            string formatVersion)
            : this(
                immediateSender,
                immediateRecipient,
                initialSender,
                finalRecipient,
                dcType,
                dcId,
                transactionType,
                packageDocuments,
                cryptographyType,
                formatVersion,
				null)
        {
        }

        /// <summary>
        /// Stores each argument as given, with no checks, so null subjects, strings or a null
        /// documents array are accepted here; the document lookups below enumerate
        /// packageDocuments, though, and need it to be non-null.
        /// </summary>
        public Package(
            Subject immediateSender,
            Subject immediateRecipient,
            Subject initialSender,
            Subject finalRecipient,
            string dcType,
            Guid dcId,
            string transactionType,
            PackageDocument[] packageDocuments,
            string cryptographyType,
            string formatVersion,
			DateTime? serverTimestamp)
        {
            this.immediateSender = immediateSender;
            this.immediateRecipient = immediateRecipient;
            this.initialSender = initialSender;
            this.finalRecipient = finalRecipient;
            this.dcType = dcType;
            this.dcId = dcId;
            this.transactionType = transactionType;
            this.formatVersion = formatVersion;
            this.packageDocuments = packageDocuments;
            this.cryptographyType = cryptographyType;
        	this.serverTimestamp = serverTimestamp;
        }

        public Subject ImmediateSender
        {
            get { return immediateSender; }
        }

        public Subject ImmediateRecipient
        {
            get { return immediateRecipient; }
        }

        public Subject InitialSender
        {
            get { return initialSender; }
        }

        public Subject FinalRecipient
        {
            get { return finalRecipient; }
        }

        public string DCType
        {
            get { return dcType; }
        }

        public Guid DCId
        {
            get { return dcId; }
        }

        /// <summary>
        /// Empty string, not null, when the package was built with the shortest constructor.
        /// </summary>
        public string CryptographyType
        {
            get { return cryptographyType; }
        }

        public string TransactionType
        {
            get { return transactionType; }
        }

        public string FormatVersion
        {
            // Null unless one of the two longest constructors supplied it.
            get { return formatVersion; }
        }

        /// <summary>
        /// Returns the stored array itself, not a copy, so a caller can replace its entries.
        /// </summary>
        public PackageDocument[] PackageDocuments
        {
            get { return packageDocuments; }
        }

		/// <summary>
		/// Null when the package was built by a constructor that takes no timestamp argument.
		/// </summary>
		public DateTime? ServerTimestamp
		{
			get { return serverTimestamp; }
		}

		/// <summary>
		/// Существует ли в пакете хотя бы один документ заданного типа.
		/// </summary>
		/// <param name="documentType">Тип документа.</param>
		/// <returns>Существует ли в пакете хотя бы один документ заданного типа.</returns>
		public bool DocumentsExist(string documentType)
        {
            // Stops at the first match; an empty documents array yields false.
            foreach (PackageDocument document in packageDocuments)
            {
                if (document.Type == documentType)
                    return true;
            }
            return false;
        }

		/// <summary>
		/// Получить все документы заданного типа.
		/// </summary>
		/// <param name="documentType">Тип документа.</param>
		/// <returns>Все документы заданного типа.</returns>
		public PackageDocument[] GetDocuments(string documentType)
        {
            // Keeps the order of packageDocuments; with no match the result is an empty array,
            // never null.
            List<PackageDocument> result = new List<PackageDocument>();
            foreach (PackageDocument document in packageDocuments)
            {
                if (document.Type == documentType)
                    result.Add(document);
            }
            return result.ToArray();
        }

		/// <summary>
		/// Найти единственный документ заданного типа.
		/// </summary>
		/// <param name="documentType">Тип документа.</param>
		/// <exception cref="TooManyDocumentsFoundException">
		/// В пакете имеется более одного документа заданного типа.
		/// </exception>
		/// <returns>Единственный документ заданного типа.</returns>
		public PackageDocument FindSingleDocument(string documentType)
        {
            // Unlike GetSingleDocument, this returns null when no document of the type exists. It
            // throws as soon as it sees a second match, so with types [A, B, A] and documentType A
            // it throws on the third element.
            PackageDocument result = null;
            foreach (PackageDocument document in packageDocuments)
            {
                if (document.Type == documentType)
                {
                    if (result != null)
                        throw new TooManyDocumentsFoundException(
                            string.Format("Найдено более одного документа типа '{0}'", documentType));
                    result = document;
                }
            }
            // Null when no document matched, including when the array is empty.
            return result;
        }

		/// <summary>
		/// Найти единственный документ заданного типа.
		/// </summary>
		/// <param name="documentType">Тип документа.</param>
		/// <exception cref="TooManyDocumentsFoundException">
		/// В пакете имеется более одного документа заданного типа.
		/// </exception>
		/// <exception cref="DocumentNotFoundException">
		/// В пакете нет ни одного документа требуемого типа.
		/// </exception>
		/// <returns>Единственный документ заданного типа.</returns>
		public PackageDocument GetSingleDocument(string documentType)
        {
            // Reuses FindSingleDocument for the duplicate check and turns its null result into
            // DocumentNotFoundException.
            PackageDocument result = FindSingleDocument(documentType);
            if (result == null)
                throw new DocumentNotFoundException(
                    string.Format("Не найдено ни одного документа типа '{0}'", documentType));
            return result;
        }

        /// <summary>
        /// Найти единственный документ заданного типа.
        /// </summary>
        /// <param name="documentId">Идентификатор документа.</param>
        /// <exception cref="TooManyDocumentsFoundException">
        /// В пакете имеется более одного документа заданного типа.
        /// </exception>
        /// <exception cref="DocumentNotFoundException">
        /// В пакете нет ни одного документа требуемого типа.
        /// </exception>
        /// <returns>Единственный документ заданного типа.</returns>
        public PackageDocument GetSingleDocument(Guid documentId)
        {
          // Same scan as FindSingleDocument, but keyed on Id. A second document with the same Guid
          // throws TooManyDocumentsFoundException, and finding none throws
          // DocumentNotFoundException.
          PackageDocument result = null;
          foreach(var document in packageDocuments)
          {
            if(document.Id == documentId)
            {
              if(result != null)
                    throw new TooManyDocumentsFoundException(
                      string.Format("Найдено более одного документа с идентификатором '{0}'", documentId));
              result = document;
            }
          }
            if(result == null)
                throw new DocumentNotFoundException(
                  string.Format("Не найдено ни одного документа с идентификатором '{0}'", documentId));
            return result;
        }

    	/// <summary>
    	/// Builds a new package that copies every field from this one except the documents, which
    	/// newPackageDocuments replaces. Subjects and the timestamp carry over unchanged, and the
    	/// new array is stored without copying.
    	/// </summary>
    	internal Package Clone(PackageDocument[] newPackageDocuments)
    	{
    		return new Package(immediateSender, immediateRecipient, initialSender, finalRecipient, dcType, dcId, transactionType, newPackageDocuments, cryptographyType, formatVersion, serverTimestamp);
    	}

    	/// <summary>
    	/// All fields are readonly and only the full constructor sets them.
    	/// </summary>
    	private readonly Subject immediateSender;
        private readonly Subject immediateRecipient;
        private readonly Subject initialSender;
        private readonly Subject finalRecipient;
        private readonly string dcType;
        private readonly Guid dcId;
        private readonly string cryptographyType;
        private readonly string transactionType;
        private readonly string formatVersion;
        private readonly PackageDocument[] packageDocuments;
		private readonly DateTime? serverTimestamp;
	}
}
