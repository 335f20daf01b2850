/*
 * Builds an encrypted copy of a Package by encrypting each document that is not yet encrypted,
 * along with its signatures when enabled, for a recipient list that depends on the document kind.
 * Open documents use the channel encrypter for the immediate sender and immediate recipient.
 * Closed documents use the given package encrypter for the immediate sender and final recipient,
 * and can also include the immediate recipient. The factory chosen decides whether signatures and
 * open documents are encrypted.
 */
using System;
using System.Collections.Generic;
using System.IO;
using TelnoVik.GARLENOR.Channel.Compression;

namespace TelnoVik.GARLENOR.Channel
{
	public class EncryptionTransformer
	{
		public static EncryptionTransformer Create_Format3(ISubjectEncrypter channelEncrypter)
		{
			return new EncryptionTransformer(channelEncrypter, true, true);
		}

		public static EncryptionTransformer Create_Otp(ISubjectEncrypter channelEncrypter)
		{
			return new EncryptionTransformer(channelEncrypter, false, false);
		}

		/// <summary>
		/// Create_Format3 passes true for both flags; Create_Otp passes false for both, so neither
		/// signatures nor open documents are encrypted.
		/// </summary>
		private EncryptionTransformer(ISubjectEncrypter channelEncrypter, bool shouldEncryptSignatures, bool encryptOpenDocumentsToImmediateRecipient)
		{
			this.channelEncrypter = channelEncrypter;
			this.shouldEncryptSignatures = shouldEncryptSignatures;
			EncryptCloseDocumentsToImmediateRecipient = false;
			this.encryptOpenDocumentsToImmediateRecipient = encryptOpenDocumentsToImmediateRecipient;
		}

		/// <summary>
		/// When set, closed documents are also encrypted for the immediate recipient, which makes
		/// three recipients instead of two.
		/// </summary>
		public bool EncryptCloseDocumentsToImmediateRecipient { get; set; }

		/// <summary>
		/// The channel encrypter also serves closed documents here, and a null channelEncrypter
		/// surfaces as ArgumentNullException for "packageEncrypter".
		/// </summary>
		public Package Encrypt(Package package)
		{
			return Encrypt(package, channelEncrypter);
		}

		public Package Encrypt(Package package, ISubjectEncrypter packageEncrypter)
		{
			if(package == null)
				throw new ArgumentNullException("package");
			if(packageEncrypter == null)
				throw new ArgumentNullException("packageEncrypter");

			var packageDocuments = new PackageDocument[package.PackageDocuments.Length];
			for(int i = 0; i < packageDocuments.Length; i++)
			{
				packageDocuments[i] = package.PackageDocuments[i];
				// Documents already marked Encrypted are copied unchanged.
				if(!packageDocuments[i].Encrypted)
				{
					if(packageDocuments[i].Open)
					{
						// Under Create_Otp, open documents stay in plain form.
						if(encryptOpenDocumentsToImmediateRecipient)
							packageDocuments[i] = EncryptOpenDocument(package, packageDocuments[i]);
					}
					else
						packageDocuments[i] = EncryptCloseDocument(package, packageDocuments[i], packageEncrypter);
				}
			}
			return package.Clone(packageDocuments);
		}

		private PackageDocument EncryptOpenDocument(Package package, PackageDocument packageDocument)
		{
			// The sender comes first, then the immediate recipient, and both are encrypted with
			// channelEncrypter whatever encrypter was passed to Encrypt.
			var recipients = new List<Subject>();
			recipients.Add(package.ImmediateSender);
			recipients.Add(package.ImmediateRecipient);
			return EncryptDocument(packageDocument, channelEncrypter, recipients.ToArray());
		}

		private PackageDocument EncryptCloseDocument(Package package, PackageDocument packageDocument, ISubjectEncrypter encrypter)
		{
			var recipients = new List<Subject>();
			recipients.Add(package.ImmediateSender);
			recipients.Add(package.FinalRecipient);
			if(EncryptCloseDocumentsToImmediateRecipient)
				recipients.Add(package.ImmediateRecipient);
			return EncryptDocument(packageDocument, encrypter, recipients.ToArray());
		}

		private PackageDocument EncryptDocument(PackageDocument packageDocument, ISubjectEncrypter encrypter, Subject[] recipients)
		{
			Stream content = packageDocument.Content;
			// Null content stays null, while signatures are still encrypted when enabled.
			if(packageDocument.Content != null)
				content = new MemoryStream(encrypter.Encrypt(StreamConverter.ToArray(content), recipients));
			var packageSignatures = packageDocument.PackageSignatures;
			if(shouldEncryptSignatures)
			{
				packageSignatures = new PackageSignature[packageDocument.PackageSignatures.Length];
				for(int i = 0; i < packageSignatures.Length; i++)
					packageSignatures[i] = EncryptSignature(packageDocument.PackageSignatures[i], encrypter, recipients);
			}
			// Passes true where DecryptDocument passes false.
			return packageDocument.Clone(content, packageSignatures, true);
		}

		private static PackageSignature EncryptSignature(PackageSignature packageSignature, ISubjectEncrypter encrypter, Subject[] recipients)
		{
			var encryptedBytes = encrypter.Encrypt(packageSignature.ContentBytes, recipients);
			return new PackageSignature(encryptedBytes, packageSignature.Role, packageSignature.SubjectType);
		}

		private readonly ISubjectEncrypter channelEncrypter;
		private readonly bool shouldEncryptSignatures;
		private readonly bool encryptOpenDocumentsToImmediateRecipient;
	}
}
