/*
 * Builds the XML service documents for PFR letters from a letter circulation. The description is
 * stamped with the current time, and the acknowledgement is stamped with the letter's receive
 * time. Both share the body and attachment builders. These convert ids with ToNumericString and
 * map each document signature to its content and a role word. A signature whose subject type
 * matches none of the three known PFR signature types makes the whole build throw.
 */
using System;
using System.Collections.Generic;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.DocumentCirculationsDescription;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.PFR.Format4;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Letter.PfrLetter
{
	public static class PfrLetterServiceDocumentFactory
	{
		public static PfrLetterDescription CreateLetterDescription([NotNull] IPfrLetterDC letterDC)
		{
			var result = new PfrLetterDescription
				{
					SendDateTime = DateTime.Now,
				};
			var document = letterDC.LetterDocument;
			result.Topic = document.Topic;
			result.Category = document.Category;
			result.Id = letterDC.Id.ToNumericString();
			result.Body = CreateBody(document);
			result.Attachments = CreateAttachments(letterDC);
			result.ParentLetterId = document.ParentLetterId.ToNumericString();

			return result;
		}

		[NotNull]
		public static PfrLetterAcknowledgement CreateLetterAcknowledgement([NotNull] ILetterDCBase letterDC)
		{
			var result = new PfrLetterAcknowledgement
				{
					Id = letterDC.Id.ToNumericString(),
					ReceiveDateTime = letterDC.ReceiveTime ?? DateTime.Now,
					Body = CreateBody(letterDC.LetterDocument),
					Attachments = CreateAttachments(letterDC),
				};
			return result;
		}

		[NotNull]
		private static PfrLetterBody CreateBody([NotNull] IDocument letterDocument)
		{
			return new PfrLetterBody
				{
					Id = letterDocument.Id.ToNumericString(),
					Signatures = CreateSignatures(letterDocument)
				};
		}

		[NotNull]
		private static PfrLetterAttachment[] CreateAttachments([NotNull] ILetterDCBase letterDC)
		{
			// Produces one entry per circulation attachment, in the same order, and converts the
			// signatures of each attachment as well.
			return Array.ConvertAll(letterDC.Attachments, attachmentDocument => new PfrLetterAttachment
				{
					Id = attachmentDocument.Id.ToNumericString(),
					FileName = attachmentDocument.FileName,
					Signatures = CreateSignatures(attachmentDocument)
				});
		}

		[NotNull]
		private static PfrLetterSignature[] CreateSignatures([NotNull] IDocument document)
		{
			var list = new List<PfrLetterSignature>();
			foreach(var signature in document.Signatures)
			{
				// This lookup can throw, which aborts the whole build because of one unrecognized
				// signer.
				string role = GetSignatureRole(signature.SignatureTypeObsolete);
				list.Add(new PfrLetterSignature(signature.Content, role));
			}
			return list.ToArray();
		}

		private static string GetSignatureRole(SignatureType signatureType)
		{
			// Matching uses the subject type name, compared with the names of the PFR format-4
			// signature types.
			string currentTypeName = signatureType.SubjectTypeName;

			var types = PFRFormat4Constants.SignatureTypes;

			if(currentTypeName == types.PFRBookkeeper.Name)
				return "бухгалтер";
			if(currentTypeName == types.Chief.Name)
				return "руководитель";
			if(currentTypeName == types.PFRRepresentative.Name)
				return "представительПФР";

			// ArgumentOutOfRangeException with the signature type name as its parameter name.
			throw new ArgumentOutOfRangeException(signatureType.Name, "Неизвестный подписант");
		}
	}
}
