/*
 * Turns SFR report documents into integration descriptors. SfrReportDocumentDescriptor covers the
 * main report document and tags it "report", adding file name, form name and SFR registration
 * number to the DocumentDescriptor base. SfrDocumentDescriptorFactory dispatches on a document's
 * runtime type. It sends report documents to SfrReportDocumentDescriptor and provider protocols to
 * CheckDocumentResultDescriptor. Every other known SFR document type gets a generic
 * DocumentDescriptor with its own kind tag. SfrReportDCDescriptor calls this factory for each
 * document of a circulation.
 */
using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.SfrReport;
using TelnoVik.GARLENOR.LandaNex.Integration.Descriptors;
using TelnoVik.GARLENOR.LandaNex.Integration.Descriptors.Sfr;
using TelnoVik.GARLENOR.LandaNex.Integration.Tool;

namespace TelnoVik.GARLENOR.LandaNex.Integration.DescriptorsImpl.Sfr.DocumentDescriptors
{
	internal class SfrReportDocumentDescriptor : DocumentDescriptor, ISfrReportDocumentDescriptor
	{
		private SfrReportDocumentDescriptor([NotNull] ISfrReportDocument source)
			: base(source, "report", source.ContentType)
		{
			FileName = source.FileName;
			FormName = source.FormName;
			SfrRegistrationNumber = source.SfrRegistrationNumber;
		}

		public string FileName { get; }
		public string SfrRegistrationNumber { get; }
		public string FormName { get; }

		/// <summary>
		/// Construction goes through DescriptorsFactory.CreateSafely, like the other descriptor
		/// factories.
		/// </summary>
		public static ISfrReportDocumentDescriptor Create([CanBeNull] ISfrReportDocument source)
		{
			return DescriptorsFactory.CreateSafely(source, s => new SfrReportDocumentDescriptor(s));
		}
	}

	internal class SfrDocumentDescriptorFactory : IDocumentDescriptorFactory
	{
		[CanBeNull]
		public IDocumentDescriptor Create(IDocument document)
		{
			// Type patterns are tried top to bottom, so a document matching several interfaces is
			// described by the first case that matches.
			switch (document)
			{
			case ISfrReportDocument reportDocumentBody:
				{
					return SfrReportDocumentDescriptor.Create(reportDocumentBody);
				}
			case IProviderProtocol providerProtocol:
				{
					// The protocol descriptor also receives the circulation's report document,
					// found through document.DC, so the protocol can be linked to the report it
					// concerns.
					return CheckDocumentResultDescriptor.CreateProviderProtocolDocumentDescriptor(providerProtocol, "providerProtocol", document.DC.FindDocument<ISfrReportDocument>());
				}
			case ISfrReportAttachmentDocument _:
				{
					return DocumentDescriptor.Create(document, "reportAttachment");
				}
			case ISfrReportAcknowledgementDocument _:
				{
					return DocumentDescriptor.Create(document, "reportAcknowledgement");
				}
			case ISfrReportDeclineNoticeDocument _:
				{
					return DocumentDescriptor.Create(document, "reportDeclineNotice");
				}
			case ISfrReportImpossibleDeliveryNoticeDocument _:
				{
					return DocumentDescriptor.Create(document, "impossibleDeliveryNotice");
				}
			case ISfrReportProtocolCheckDocument _:
				{
					return DocumentDescriptor.Create(document, "protocolCheck");
				}
			case ISfrReportProtocolRefinementNoticeDocument _:
				{
					return DocumentDescriptor.Create(document, "protocolRefinementNotice");
				}
			}
			// Any document type not listed above still gets a descriptor, tagged "unknown",
			// instead of being dropped.
			return DocumentDescriptor.Create(document, "unknown");
		}
	}
}
