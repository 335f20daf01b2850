/*
 * Supplies the GUI representation for check documents in the PFRReportDC and FssDC circulations.
 * It keeps its own typed reference to the document so that it can build the save file name from
 * the document's user type and, when the parent is a PFR bunch, from that bunch's form name. The
 * save dialog always uses the same fixed title and filter name.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fss;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.ReportsSender.Gui.GUIRepresentations
{
	[RepresentationFor(typeof(CheckDocument), typeof(PFRReportDC))]
	[RepresentationFor(typeof(CheckDocument), typeof(FssDC))]
	public class CheckDocumentGuiRepresentation : DocumentGuiRepresentation
	{
		public CheckDocumentGuiRepresentation([NotNull] ICheckDocument checkDocument, [NotNull] IDocumentViewInfoFactory documentViewInfoFactory, [NotNull] IPrintPossibilityDetector printPossibilityDetector)
			: base(checkDocument, documentViewInfoFactory, printPossibilityDetector)
		{
			// Kept alongside the base class's reference because the file name needs the
			// ICheckDocument members ParentDocument and UserType.
			this.checkDocument = checkDocument;
		}

		/// <summary>
		/// A new FilenameInfo is built on every read, so the name reflects the parent's current
		/// form name.
		/// </summary>
		public override FilenameInfo FilenameInfo { get { return new FilenameInfo(GetSaveFilename()); } }

		public override SaveFileDialogInfo SaveFileDialogInfo { get { return new SaveFileDialogInfo("Сохранение протокола", "Документы"); } }

		/// <summary>
		/// Example: UserType "X" with a PFR bunch parent whose FormName is "Y" gives "X для пачки
		/// Y". Any other parent, or no parent, leaves the bare UserType.
		/// </summary>
		private string GetSaveFilename()
		{
			var parentDocument = checkDocument.ParentDocument;
			var filename = checkDocument.UserType;
			if(parentDocument is IPFRBunchDocument)
				filename += " для пачки " + ((IPFRBunchDocument)parentDocument).FormName.ToStringSafely();
			return filename;
		}

		[NotNull] private readonly ICheckDocument checkDocument;
	}
}
