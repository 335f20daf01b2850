/*
 * Shows provider protocol documents, including the stat-report and warrant variants, across the
 * FNS, ION, submission, SFR and stat-report circulations listed in the attributes. Instead of
 * decoding the document's stored content, it always presents the protocol's FormattedContent as
 * HTML. All other behaviour comes from ChildDocumentGuiRepresentation.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.ION;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Submission;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.SfrReport;
using TelnoVik.GARLENOR.LandaNex.Core.Data.MNSReport;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.StatReport;
using TelnoVik.GARLENOR.ReportsSender.Gui.GUIRepresentations.Fns;
using RoboContainer.Infection;

namespace TelnoVik.GARLENOR.ReportsSender.Gui.GUIRepresentations
{
	[RepresentationFor(typeof(ProviderProtocol), typeof(MNSReportDC))]
	[RepresentationFor(typeof(ProviderProtocol), typeof(Fns534ReportDC))]
	[RepresentationFor(typeof(ProviderProtocol), typeof(FnsIonDC))]
	[RepresentationFor(typeof(ProviderProtocol), typeof(Fns534SubmissionDC))]
	[RepresentationFor(typeof(ProviderProtocol), typeof(SfrReportDC))]
	[RepresentationFor(typeof(StatReportProviderProtocolDocument), typeof(StatReportDC))]
	[RepresentationFor(typeof(WarrantProviderProtocolDocument), typeof(Fns534ReportDC))]
	[RepresentationFor(typeof(WarrantProviderProtocolDocument), typeof(FnsIonDC))]
	[RepresentationFor(typeof(WarrantProviderProtocolDocument), typeof(Fns534SubmissionDC))]
	public class ProviderProtocolGuiRepresentation : ChildDocumentGuiRepresentation
	{
		public ProviderProtocolGuiRepresentation([NotNull] IDocument document, [NotNull] IDocumentViewInfoFactory documentViewInfoFactory, [NotNull] IPrintPossibilityDetector printPossibilityDetector)
			: base(document, documentViewInfoFactory, printPossibilityDetector)
		{
		}

		/// <summary>
		/// FormattedContent is read once, when this method runs, and passed as fixed text. No save
		/// action is given, so saving writes that HTML string as UTF-8.
		/// </summary>
		protected override IDocumentViewInfo GetDocumentViewInfoInternal()
		{
			return new DocumentViewInfo(ContentType.Html, ((IProviderProtocol)document).FormattedContent);
		}
	}
}
