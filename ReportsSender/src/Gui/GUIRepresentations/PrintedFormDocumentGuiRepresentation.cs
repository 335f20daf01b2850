/*
 * Presents a printed-form document whose content is prepared elsewhere and tracked by a status.
 * Until the status is Done, displaying, opening, saving and printing are all disabled, and an
 * alternative view explains the state. For the Preparing, Error and NotFoundError states, the view
 * also offers a button to receive or request the form again. HTML content is decoded with the
 * printed form's own encoding before it reaches the view-info factory. File names are taken from
 * the parent document's representation, with this document's extension put in place of the
 * parent's.
 */
using System.IO;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.ReportsSender.Views.AlternativeViewInfo;

namespace TelnoVik.GARLENOR.ReportsSender.Gui.GUIRepresentations
{
	[UsedImplicitly]
	[RepresentationFor(typeof(PrintedFormDocument))]
	public class PrintedFormDocumentGuiRepresentation : DocumentGuiRepresentation
	{
		public PrintedFormDocumentGuiRepresentation([NotNull] IPrintedFormDocument document, [NotNull] IDocumentViewInfoFactory documentViewInfoFactory, [NotNull] IPrintPossibilityDetector printPossibilityDetector)
			: base(document, documentViewInfoFactory, printPossibilityDetector)
		{
		}

		/// <summary>
		/// None and Done return null, so the normal view is shown. Preparing offers a button to
		/// receive the form. Error and NotFoundError offer a button to request it again.
		/// UnsupportedGfvError and ResolveFailedError show text only, with no button. Any other
		/// status falls back to the base behaviour.
		/// </summary>
		public override IAlternativeViewInfo GetAlternativeViewInfo()
		{
			switch(Status)
			{
			case PrintFormStatus.None:
			case PrintFormStatus.Done:
				return null;
			case PrintFormStatus.Preparing:
				return GetPreparingAlternativeViewInfo();
			case PrintFormStatus.Error:
				return GetErrorAlternativeViewInfo();
			case PrintFormStatus.UnsupportedGfvError:
				return GetUnsupportedGfvErrorAlternativeViewInfo();
			case PrintFormStatus.ResolveFailedError:
				return GetResolveFailedErrorAlternativeViewInfo();
			case PrintFormStatus.NotFoundError:
				return GetNotFoundErrorAlternativeViewInfo();
			default:
				return base.GetAlternativeViewInfo();
			}
		}

		public override bool CanDisplay { get { return IsDone && base.CanDisplay; } }

		public override bool CanOpen { get { return IsDone && base.CanOpen; } }

		public override bool CanSave { get { return IsDone && base.CanSave; } }

		public override bool CanPrint { get { return IsDone && base.CanPrint; } }

		public override FilenameInfo FilenameInfo { get { return GetFilenameInfo(); } }

		internal IDocument ParentDocument { get { return document.ParentDocument; } }

		/// <summary>
		/// The cast holds because the constructor only accepts an IPrintedFormDocument.
		/// </summary>
		internal PrintFormStatus Status { get { return ((IPrintedFormDocument)document).Status; } }

		/// <summary>
		/// For HTML, the content is decoded with PrintedFormDocument.HtmlEncoding and passed as
		/// override text, so the factory's HTML branch shows it as is and does not call its HTML
		/// text getter. Other content types pass null and go through the factory's normal path.
		/// </summary>
		protected override IDocumentViewInfo GetDocumentViewInfoInternal()
		{
			if(document.ContentType == ContentType.Html)
				return documentViewInfoFactory.Create(document, PrintedFormDocument.HtmlEncoding.GetString(document.GetContent()));
			return documentViewInfoFactory.Create(document, null);
		}

		private static IAlternativeViewInfo GetPreparingAlternativeViewInfo()
		{
			var alternativeViewInfo = new AlternativeViewInfo("Печатная форма подготавливается",
			                                                  @"Нажмите на кнопку «Получить печатную форму» — возможно, печатная форма уже готова.");
			alternativeViewInfo.AddButton(ViewButtonFactory.CreateReceivePrintedFormsButtonData(false));
			return alternativeViewInfo;
		}

		private static IAlternativeViewInfo GetErrorAlternativeViewInfo()
		{
			var alternativeViewInfo = new AlternativeViewInfo("При подготовке печатной формы произошла ошибка",
															  @"Нажмите «Подготовить печатную форму» еще раз. Если ошибка повторится, обратитесь в техподдержку.");
			alternativeViewInfo.AddButton(ViewButtonFactory.CreateRequestPrintedFormButtonData(false));
			return alternativeViewInfo;
		}

		private static IAlternativeViewInfo GetUnsupportedGfvErrorAlternativeViewInfo()
		{
			return new AlternativeViewInfo("Невозможно подготовить печатную форму",
			                               "Печатный шаблон для данной формы не реализован в системе.");
		}

		private static IAlternativeViewInfo GetResolveFailedErrorAlternativeViewInfo()
		{
			return new AlternativeViewInfo("Невозможно подготовить печатную форму", "Не смогли распознать форму отчета.");
		}

		private static IAlternativeViewInfo GetNotFoundErrorAlternativeViewInfo()
		{
			var alternativeViewInfo = new AlternativeViewInfo("Невозможно получить печатную форму",
			                                                  @"Нажмите «Подготовить печатную форму» еще раз. Если ошибка повторится, обратитесь в техподдержку.");
			alternativeViewInfo.AddButton(ViewButtonFactory.CreateRequestPrintedFormButtonData(false));
			return alternativeViewInfo;
		}

		/// <summary>
		/// Builds the parent's representation through the shared factory, strips the extension from
		/// its save and export names, and appends this document's extension when one is found.
		/// Example: parent names "report.xml" and "report_exp.xml" with extension "pdf" give
		/// "report.pdf" and "report_exp.pdf". If no extension is found, the names stay without one.
		/// </summary>
		private FilenameInfo GetFilenameInfo()
		{
			var parentDocument = ParentDocument;

			var filenameInfo = guiRepresentationsFactory.CreateRepresentation(parentDocument, null).FilenameInfo;

			var saveFileNameWoExt = Path.GetFileNameWithoutExtension(filenameInfo.GetSaveFilename(""));
			var exportFileNameWoExt = Path.GetFileNameWithoutExtension(filenameInfo.GetExportFilename(""));
			var extension = document.ContentType.FindExtension();
			if(string.IsNullOrWhiteSpace(extension))
				return new FilenameInfo(saveFileNameWoExt, exportFileNameWoExt);
			return new FilenameInfo(saveFileNameWoExt + @"." + extension, exportFileNameWoExt + @"." + extension);
		}

		private bool IsDone { get { return Status == PrintFormStatus.Done; } }

		/// <summary>
		/// Static, so one factory instance is shared by every instance of this representation.
		/// </summary>
		private static readonly GUIRepresentationsFactory guiRepresentationsFactory = new GUIRepresentationsFactory();
	}
}
