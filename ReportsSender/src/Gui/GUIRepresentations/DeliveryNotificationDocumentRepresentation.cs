using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.StatReport;

namespace TelnoVik.GARLENOR.ReportsSender.Gui.GUIRepresentations
{
	[RepresentationFor(typeof(DeliveryNotificationDocument))]
	[RepresentationFor(typeof(StatReportDeliveryNotificationDocument))]
	public class DeliveryNotificationDocumentRepresentation : DocumentGuiRepresentation
	{
		public DeliveryNotificationDocumentRepresentation([NotNull] IDocument document, [NotNull] IDocumentViewInfoFactory documentViewInfoFactory,
														  [NotNull] IPrintPossibilityDetector printPossibilityDetector)
			: base(document, documentViewInfoFactory, printPossibilityDetector)
		{
		}

		/// <summary>
		/// Printing needs the base checks to pass and an existing parent that is initial. The null
		/// test comes first so that IsInitial is never read on a missing parent.
		/// </summary>
		public override bool CanPrint => base.CanPrint && document.ParentDocument != null && document.ParentDocument.IsInitial;
	}
}
