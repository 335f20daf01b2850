/*
 * Turns a Package into a copy whose encrypted documents are decrypted, rebuilding it through Clone
 * rather than changing the source. Each encrypted document gets a DecrypterForRecipient that binds
 * a subject decrypter to one recipient. Open documents pair the channel decrypter with the
 * immediate recipient, and closed ones pair the package decrypter with the final recipient. A
 * recipient filter picks which documents to decrypt, and the factory used decides whether
 * signatures are decrypted too.
 */
using System;
using System.IO;
using TelnoVik.GARLENOR.Channel.Compression;

namespace TelnoVik.GARLENOR.Channel
{
	public class DecryptionTransformer
	{
		public static DecryptionTransformer Create_Format3(ISubjectDecrypter channelDecrypter)
		{
			return new DecryptionTransformer(channelDecrypter, true);
		}

		public static DecryptionTransformer Create_Otp(ISubjectDecrypter channelDecrypter)
		{
			return new DecryptionTransformer(channelDecrypter, false);
		}

		/// <summary>
		/// shouldEncryptSignatures is true only through Create_Format3; when it is false,
		/// DecryptDocument carries signatures over unchanged.
		/// </summary>
		private DecryptionTransformer(ISubjectDecrypter channelDecrypter, bool shouldEncryptSignatures)
		{
			this.channelDecrypter = channelDecrypter;
			this.shouldEncryptSignatures = shouldEncryptSignatures;
		}

		/// <summary>
		/// Decrypts every encrypted document, and because one decrypter is given, closed documents
		/// also go through the channel decrypter, for the final recipient.
		/// </summary>
		public Package Decrypt(Package package)
		{
			if (package == null)
				throw new ArgumentNullException("package");

			return Decrypt(package, channelDecrypter, new MatchAllFilter());
		}

		public Package Decrypt(Package package, ISubjectDecrypter packageDecrypter)
		{
			if (package == null)
				throw new ArgumentNullException("package");
			if (packageDecrypter == null)
				throw new ArgumentNullException("packageDecrypter");

			return Decrypt(package, packageDecrypter, new MatchAllFilter());
		}

		public Package DecryptForRecipient(Package package, ISubjectDecrypter packageDecrypter, ISubjectFilter recipientFilter)
		{
			if (package == null)
				throw new ArgumentNullException("package");
			if (packageDecrypter == null)
				throw new ArgumentNullException("packageDecrypter");
			if (recipientFilter == null)
				throw new ArgumentNullException("recipientFilter");

			return Decrypt(package, packageDecrypter, recipientFilter);
		}

		/// <summary>
		/// Example: documents [plain, encrypted open, encrypted closed] with a filter matching only
		/// the final recipient give [plain copied, open still encrypted, closed decrypted by
		/// packageDecrypter].
		/// </summary>
		private Package Decrypt(Package package, ISubjectDecrypter packageDecrypter, ISubjectFilter recipientFilter)
		{
			var packageDocuments = new PackageDocument[package.PackageDocuments.Length];
			for(int i = 0; i < packageDocuments.Length; i++)
			{
				packageDocuments[i] = package.PackageDocuments[i];
				if(packageDocuments[i].Encrypted)
				{
					// Open documents ignore packageDecrypter and always use the channel decrypter
					// for the immediate recipient.
					var decrypter = packageDocuments[i].Open
										? new DecrypterForRecipient(channelDecrypter, package.ImmediateRecipient)
										: new DecrypterForRecipient(packageDecrypter, package.FinalRecipient);
					// A document whose recipient fails the filter keeps its encrypted form in the
					// result.
					if(recipientFilter.Matches(decrypter.Recipient))
						packageDocuments[i] = DecryptDocument(packageDocuments[i], decrypter);
				}
			}
			return package.Clone(packageDocuments);
		}

		private PackageDocument DecryptDocument(PackageDocument packageDocument, IDecrypter decrypter)
		{
			Stream content = packageDocument.Content;
			// A null content stream stays null, but the signatures below are still processed.
			if(packageDocument.Content != null)
			{
				var bytes = StreamConverter.ToArray(content);
				try
				{
					content = new MemoryStream(decrypter.Decrypt(bytes));
				}
				catch(Exception e)
				{
					// Wraps any decryption failure in an exception that carries the document Id as
					// 32 hex digits without hyphens and keeps the original as the inner exception.
					throw new Exception(string.Format("Ошибка при расшифровке документа '{0}'", packageDocument.Id.ToString("N")), e);
				}
			}
			var packageSignatures = packageDocument.PackageSignatures;
			// Otherwise the clone reuses the original signature array.
			if(shouldEncryptSignatures)
			{
				packageSignatures = new PackageSignature[packageDocument.PackageSignatures.Length];
				for(int i = 0; i < packageSignatures.Length; i++)
				{
					var packageSignature = packageDocument.PackageSignatures[i];
					try
					{
						packageSignatures[i] = DecryptSignature(packageSignature, decrypter);
					}
					catch(Exception e)
					{
						throw new Exception(string.Format("Ошибка при расшифровке подписи типа '{0}' под документом '{1}'", packageSignature.Role, packageDocument.Id.ToString("N")), e);
					}
				}
			}
			// Passes false where EncryptDocument passes true.
			return packageDocument.Clone(content, packageSignatures, false);
		}

		private static PackageSignature DecryptSignature(PackageSignature packageSignature, IDecrypter decrypter)
		{
			var decryptedBytes = decrypter.Decrypt(packageSignature.ContentBytes);
			return new PackageSignature(decryptedBytes, packageSignature.Role, packageSignature.SubjectType);
		}

		/// <summary>
		/// Default filter for the public overloads, so every encrypted document is decrypted.
		/// </summary>
		private class MatchAllFilter : ISubjectFilter
		{
			public bool Matches(Subject subject)
			{
				return true;
			}
		}

		/// <summary>
		/// Fixes the recipient up front so the filter can check it before any decryption runs.
		/// </summary>
		private class DecrypterForRecipient : IDecrypter
		{
			public DecrypterForRecipient(ISubjectDecrypter decrypter, Subject recipient)
			{
				this.decrypter = decrypter;
				this.recipient = recipient;
			}

			public byte[] Decrypt(byte[] encryptedContent)
			{
				return decrypter.Decrypt(encryptedContent, recipient);
			}

			public Subject Recipient
			{
				get { return recipient; }
			}

			private readonly ISubjectDecrypter decrypter;
			private readonly Subject recipient;
		}

		private readonly ISubjectDecrypter channelDecrypter;
		private readonly bool shouldEncryptSignatures;
	}
}
