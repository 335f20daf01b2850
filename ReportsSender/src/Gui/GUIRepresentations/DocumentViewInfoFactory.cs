/*
 * Turns a document into an IDocumentViewInfo by branching on the document's content type. XML goes
 * through the view-information creator unless text is given, HTML is read through the HTML text
 * getter, and the three plain-text encodings are decoded and shown as UTF-8. Any other type shows
 * empty text. Every result carries its own save action, which writes either the document's raw
 * content, the creator's content, or re-encoded display text, depending on the branch. The
 * parameterless constructor resolves both services from the container.
 */
using System;
using System.IO;
using TelnoVik.GARLENOR.LandaNex.Core;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Service.DocumentView;
using TelnoVik.GARLENOR.LandaNex.Core.Tool.Html;
using TelnoVik.GARLENOR.LandaNex.Tools;
using TelnoVik.GARLENOR.LandaNex.Tools.Data;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;
using RoboContainer.Infection;

namespace TelnoVik.GARLENOR.ReportsSender.Gui.GUIRepresentations
{
	public class DocumentViewInfoFactory : IDocumentViewInfoFactory
	{
		/// <summary>
		/// Resolves both dependencies from KEContainer.Instance and delegates to the container
		/// constructor, which rejects nulls.
		/// </summary>
		public DocumentViewInfoFactory()
			: this(KEContainer.Instance.Get<IHtmlTextGetter>(), KEContainer.Instance.Get<IDocumentViewInformationCreator>())
		{
		}

		[ContainerConstructor]
		public DocumentViewInfoFactory([NotNull] IHtmlTextGetter htmlTextGetter, [NotNull] IDocumentViewInformationCreator documentViewInformationCreator)
		{
			if(htmlTextGetter == null)
				throw new ArgumentNullException("htmlTextGetter");
			this.htmlTextGetter = htmlTextGetter;
			if(documentViewInformationCreator == null)
				throw new ArgumentNullException("documentViewInformationCreator");
			this.documentViewInformationCreator = documentViewInformationCreator;
		}

		/// <summary>
		/// A non-null text overrides the text read from the document for display; for XML
		/// documents it also skips the view-information creator.
		/// </summary>
		public IDocumentViewInfo Create(IDocument document, string text = null)
		{
			if(document == null)
				throw new ArgumentNullException("document");
			// Initial documents save their original bytes in their original encoding. Other
			// documents save the shown text encoded as UTF-8.
			Func<string, byte[]> getContentForSavingFromInitial = displayText => (document.IsInitial ? document.GetContent() : System.Text.Encoding.UTF8.GetBytes(displayText));
			Func<string, byte[]> getContentForSavingFromAdditional = displayText => document.GetContent();
			var documentContentType = document.ContentType;
			switch(documentContentType)
			{
			// Without override text, the creator's own content type and display text are used, and
			// saving writes the creator's content stream instead of the document's bytes.
			case ContentType.Xml:
				if(text == null)
				{
					var documentViewInformation = documentViewInformationCreator.CreateFor(document);
					return CreateDocumentViewInfo(documentViewInformation.ContentType, () => documentViewInformation.DisplayText, _ => documentViewInformation.Content.ReadAllBytes());
				}
				return CreateDocumentViewInfo(documentContentType, () => text, getContentForSavingFromAdditional);
			case ContentType.Html:
				// Saving still writes the document's raw content even when override text is
				// displayed.
				return CreateDocumentViewInfo(documentContentType, () => text ?? htmlTextGetter.Get(document), getContentForSavingFromAdditional);
			case ContentType.Plain1251:
			case ContentType.PlainUTF8:
			case ContentType.Plain866:
				// All three plain encodings are decoded and reported as PlainUTF8, because the
				// view holds a decoded string. Example: a Plain866 document is decoded with code
				// page 866, its line endings are denormalized, and the result is shown. If the
				// document is not initial, saving writes that text as UTF-8.
				return CreateDocumentViewInfo(ContentType.PlainUTF8, () => text ?? TextNormalizer.DeNormalizeLineEndings(GetDecodedPlainText(documentContentType, document.GetContent())), getContentForSavingFromInitial);
			}
			return CreateDocumentViewInfo(documentContentType, () => text ?? "", getContentForSavingFromAdditional);
		}

		/// <summary>
		/// The save action evaluates getDisplayText afresh when saving, separately from
		/// DocumentViewInfo's cached text, and passes the result to the branch's save function.
		/// Because a save action is always supplied, DocumentViewInfo's UTF-8 fallback is never
		/// used for views built here.
		/// </summary>
		private IDocumentViewInfo CreateDocumentViewInfo(ContentType saveContentType, Func<string> getDisplayText, Func<string, byte[]> getContentForSaving)
		{
			return new DocumentViewInfo(saveContentType, getDisplayText, filePath =>
				{
					var content = getContentForSaving(getDisplayText());
					File.WriteAllBytes(filePath, content);
				});
		}

		/// <summary>
		/// Only the three plain types reach this method from Create. Any other type throws
		/// ArgumentOutOfRangeException.
		/// </summary>
		private string GetDecodedPlainText(ContentType contentType, byte[] sourceContent)
		{
			switch(contentType)
			{
			case ContentType.Plain866:
				return sourceContent.DecodeString(RussianEncodings.Enc866);
			case ContentType.Plain1251:
				return sourceContent.DecodeString(RussianEncodings.Enc1251);
			case ContentType.PlainUTF8:
				return sourceContent.DecodeString(System.Text.Encoding.UTF8);
			}
			throw new ArgumentOutOfRangeException("contentType");
		}

		private readonly IDocumentViewInformationCreator documentViewInformationCreator;

		private readonly IHtmlTextGetter htmlTextGetter;
	}
}
