/*
 * Holds one in-memory package: three header values fixed at construction, an ordered list of
 * documents, and a list of signatures that point at documents by Guid. Callers fill it with
 * AddDocument and AddSignature, then query it by document type or id. The Find methods return null
 * when nothing matches, while the Get methods throw. Both throw when more than one item matches.
 * Clone produces a copy whose documents no longer share streams with this package.
 */
using System;
using System.Collections.Generic;
using System.IO;

using TelnoVik.GARLENOR.Channel.Compression;

namespace TelnoVik.GARLENOR.Channel.Format4
{
	public class Package
	{
		/// <summary>
		/// dcId is a value type and isn't checked; only the two strings are rejected when null.
		/// </summary>
		public Package(string dcType, Guid dcId, string transactionType)
		{
			if(dcType == null)
				throw new ArgumentNullException("dcType");
			if(transactionType == null)
				throw new ArgumentNullException("transactionType");

			this.dcType = dcType;
			this.dcId = dcId;
			this.transactionType = transactionType;

			documents = new List<PackageDocument>();
			signatures = new List<PackageSignature>();
		}

		public string DCType { get { return dcType; } }
		public Guid DCId { get { return dcId; } }
		public string TransactionType { get { return transactionType; } }

		public Package Clone()
		{
			var result = new Package(dcType, dcId, transactionType);
			foreach(PackageDocument packageDocument in documents)
			{
				var memoryStream = new MemoryStream();
				// Rewinding first makes the copy hold the whole content even if the source was
				// partly read. This needs a seekable content stream, since Seek on a stream that
				// can't seek throws NotSupportedException.
				packageDocument.Content.Seek(0, SeekOrigin.Begin);
				StreamConverter.Copy(packageDocument.Content, memoryStream);
				// The copy is rewound so the cloned document reads from its start.
				memoryStream.Seek(0, SeekOrigin.Begin);
				var clone = new PackageDocument(packageDocument.Id, packageDocument.Type, packageDocument.ContentType, packageDocument.CompressionType, packageDocument.EncryptionType, memoryStream);
				result.AddDocument(clone);
			}
			foreach(PackageSignature packageSignature in signatures)
			{
				// Signatures get new objects but keep the same ContentBytes array, so byte changes
				// made through either package show in both.
				var clone = new PackageSignature(packageSignature.DocumentId, packageSignature.Type, packageSignature.EncryptionType, packageSignature.ContentBytes);
				result.AddSignature(clone);
			}
			return result;
		}

		/// <summary>
		/// Returns the internal list itself, so items added through it skip the null check in
		/// AddDocument.
		/// </summary>
		public IList<PackageDocument> GetDocuments()
		{
			return documents;
		}

		public IList<PackageSignature> GetSignatures()
		{
			return signatures;
		}

		public void AddDocument(PackageDocument packageDocument)
		{
			if(packageDocument == null)
				throw new ArgumentNullException("packageDocument");

			documents.Add(packageDocument);
		}

		public void AddSignature(PackageSignature packageSignature)
		{
			if(packageSignature == null)
				throw new ArgumentNullException("packageSignature");

			signatures.Add(packageSignature);
		}

		/// <summary>
		/// Matching uses ordinal, case-sensitive string equality, as do the other type lookups.
		/// </summary>
		public bool DocumentsExist(string documentType)
		{
			if(documentType == null)
				throw new ArgumentNullException("documentType");

			foreach(PackageDocument document in documents)
				if(document.Type == documentType)
					return true;
			return false;
		}

		public IList<PackageDocument> GetDocuments(string documentType)
		{
			if(documentType == null)
				throw new ArgumentNullException("documentType");

			var result = new List<PackageDocument>();
			foreach(PackageDocument document in documents)
				if(document.Type == documentType)
					result.Add(document);
			return result;
		}

		/// <summary>
		/// Scans the whole list rather than stopping at the first hit, so a second match is always
		/// detected. No match gives null, one match gives that document, and two or more throw
		/// TooManyDocumentsFoundException.
		/// </summary>
		public PackageDocument FindSingleDocument(string documentType)
		{
			if(documentType == null)
				throw new ArgumentNullException("documentType");

			PackageDocument result = null;
			foreach(PackageDocument document in documents)
				if(document.Type == documentType)
				{
					if(result != null)
						throw new TooManyDocumentsFoundException(string.Format("Найдено более одного документа типа '{0}'", documentType));
					result = document;
				}
			return result;
		}

		/// <summary>
		/// Same as FindSingleDocument, except that no match throws DocumentNotFoundException
		/// instead of returning null.
		/// </summary>
		public PackageDocument GetSingleDocument(string documentType)
		{
			if(documentType == null)
				throw new ArgumentNullException("documentType");

			PackageDocument result = FindSingleDocument(documentType);
			if(result == null)
				throw new DocumentNotFoundException(string.Format("Не найдено ни одного документа типа '{0}'", documentType));
			return result;
		}

		/// <summary>
		/// Does its own scan by id with the same rule: exactly one match is returned, while zero or
		/// several throw.
		/// </summary>
		public PackageDocument GetSingleDocument(Guid documentId)
		{
			PackageDocument result = null;
			foreach(PackageDocument document in documents)
				if(document.Id == documentId)
				{
					if(result != null)
						throw new TooManyDocumentsFoundException(string.Format("Найдено более одного документа с идентификатором '{0}'", documentId));
					result = document;
				}

			if(result == null)
				throw new DocumentNotFoundException(string.Format("Не найдено ни одного документа с идентификатором '{0}'", documentId));

			return result;
		}

		/// <summary>
		/// Returns an empty list when no signature refers to the id; the id is not checked against
		/// the documents.
		/// </summary>
		public IList<PackageSignature> GetSignatures(Guid documentId)
		{
			var result = new List<PackageSignature>();
			foreach(PackageSignature packageSignature in signatures)
				if(packageSignature.DocumentId == documentId)
					result.Add(packageSignature);
			return result;
		}

		/// <summary>
		/// A signature matches only when both the document id and the type agree. Gives null on no
		/// match and throws on two or more.
		/// </summary>
		public PackageSignature FindSingleSignature(Guid documentId, string signatureType)
		{
			if(signatureType == null)
				throw new ArgumentNullException("signatureType");

			PackageSignature result = null;
			foreach(PackageSignature packageSignature in signatures)
				if(packageSignature.DocumentId == documentId && packageSignature.Type == signatureType)
				{
					if(result != null)
						throw new TooManySignaturesFoundException(string.Format("Найдено более одной подписи типа '{0}' под документом '{1}'", signatureType, documentId));
					result = packageSignature;
				}
			return result;
		}

		public PackageSignature GetSingleSignature(Guid documentId, string signatureType)
		{
			if(signatureType == null)
				throw new ArgumentNullException("signatureType");

			PackageSignature result = FindSingleSignature(documentId, signatureType);
			if(result == null)
				throw new SignatureNotFoundException(string.Format("Не найдено ни одной подписи типа '{0}' под документом '{1}'", signatureType, documentId));
			return result;
		}

		private readonly string dcType;
		private readonly Guid dcId;
		private readonly string transactionType;
		private readonly List<PackageDocument> documents;
		private readonly List<PackageSignature> signatures;
	}
}
