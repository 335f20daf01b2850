/*
 * Builds a descriptor for a provider protocol document that also reports the result of checking
 * another document. The protocol supplies the descriptor's own id and content through the base
 * class, while a separate document supplies only the checked-document id. The converted check
 * result becomes a status string. Creation goes from CreateProviderProtocolDocumentDescriptor to
 * the private Create and then to DescriptorsFactory.CreateSafely.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Integration.Descriptors;
using TelnoVik.GARLENOR.LandaNex.Integration.Tool;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;
using DocumentContentType = TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.ContentType;

namespace TelnoVik.GARLENOR.LandaNex.Integration.DescriptorsImpl
{
	internal class CheckDocumentResultDescriptor : DocumentDescriptor, ICheckDocumentResultDescriptor
	{
		private CheckDocumentResultDescriptor([NotNull] IDocument source, [CanBeNull] string documentType, ContentType contentType, [NotNull] DocumentCheckResult checkResult)
			: base(source, documentType, contentType)
		{
			CheckedDocumentId = checkResult.CheckedDocumentId;
			CheckStatus = checkResult.CheckStatus;
		}

		[NotNull]
		public string CheckedDocumentId { get; private set; }

		[NotNull]
		public string CheckStatus { get; private set; }

		/// <summary>
		/// The check result is always converted from the protocol, but a null document means no
		/// DocumentCheckResult, so the whole descriptor is null. Content type is fixed to Xml
		/// whatever the protocol reports.
		/// </summary>
		internal static ICheckDocumentResultDescriptor CreateProviderProtocolDocumentDescriptor(IProviderProtocol providerProtocol, string providerProtocolType, IDocument document)
		{
			// providerProtocol is read here before any null check, so callers must pass a non-null
			// protocol.
			var checkResult = CheckResultConverter.Convert(providerProtocol.CheckResult);
			var checkDocumentResult = document == null
			                          	? null
			                          	: new DocumentCheckResult(document.Id.ToNumericString(), checkResult.ToString());
			// The protocol itself is passed as the source document, so the descriptor's Id is the
			// protocol's and not the checked document's.
			return Create(providerProtocol, providerProtocolType, DocumentContentType.Xml, checkDocumentResult);
		}

		private static ICheckDocumentResultDescriptor Create([CanBeNull] IDocument source, [CanBeNull] string documentType, ContentType contentType, [CanBeNull] DocumentCheckResult checkResult)
		{
			if (checkResult == null)
				return null;
			return DescriptorsFactory.CreateSafely(source, s => new CheckDocumentResultDescriptor(s, documentType, contentType, checkResult));
		}
	}
}
