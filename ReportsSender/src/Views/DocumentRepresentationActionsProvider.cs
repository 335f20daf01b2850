/*
 * Each action first checks the representation and its Can flag, then does its work inside a try
 * block. Any failure is shown in the error form over the owner and is not passed to the caller.
 * Only the printer and the owner are kept; saving and opening take everything else from the
 * representation.
 */
using System;
using System.Windows.Forms;
using TelnoVik.GARLENOR.LandaNex.Core;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Metrics.DCs.Receiving;
using TelnoVik.GARLENOR.LandaNex.Tools.ProcessWrapper;
using TelnoVik.GARLENOR.ReportsSender.Applications.Configurator;
using TelnoVik.GARLENOR.ReportsSender.Gui;
using TelnoVik.GARLENOR.ReportsSender.Gui.GUIRepresentations;
using TelnoVik.GARLENOR.ReportsSender.Print;

namespace TelnoVik.GARLENOR.ReportsSender.Views
{
    /// <summary>
    /// Saves a document through the save dialog, opens it as a temporary file in the program the
    /// system has for its type, or prints it. Errors are shown to the user over the owner.
    /// </summary>
    public class DocumentRepresentationActionsProvider : IDocumentRepresentationActionsProvider
    {
        /// <summary>
        /// A null printer or owner fails here, at construction, rather than at the first action.
        /// </summary>
        public DocumentRepresentationActionsProvider([NotNull] ReportSenderCore reportSenderCore, [NotNull] IDocumentsPrinter documentsPrinter, [NotNull] IDocumentSelectable documentSelectable,
                                                     [NotNull] IWin32Window owner, IConfiguratorRunner configuratorRunner, [NotNull] IBadDCsMetricsSender badDCsMetricsSender)
        {
            this.documentsPrinter = documentsPrinter ?? throw new ArgumentNullException("documentsPrinter");
            this.owner = owner ?? throw new ArgumentNullException("owner");
        }

        public void SaveDocument(IDocumentGuiRepresentation representation)
        {
            // A call for an action the document does not allow does nothing, whatever state the
            // buttons are in.
            if(representation == null || !representation.CanSave)
                return;
            try
            {
                var documentViewInfo = representation.GetDocumentViewInfo();
                var extension = documentViewInfo.ContentType.FindExtension();
                var dialogInfo = representation.SaveFileDialogInfo;
                using(var dialog = new SaveFileDialog())
                {
                    dialog.Title = dialogInfo.DialogTitle;
                    // Example: with filter name "XML" and extension "xml" the filter is "XML
                    // (*.xml)|*.xml"; with no extension it is "XML|*.*".
                    dialog.Filter = string.IsNullOrEmpty(extension)
                                        ? dialogInfo.FilesFilterName + "|*.*"
                                        : string.Format("{0} (*.{1})|*.{1}", dialogInfo.FilesFilterName, extension);
                    dialog.FileName = representation.FilenameInfo.GetSaveFilename(extension);
                    // Nothing is written unless the user confirms the dialog.
                    if(dialog.ShowDialog(owner) == DialogResult.OK)
                        documentViewInfo.Save(dialog.FileName);
                }
            }
            catch(Exception ex)
            {
                ErrorInfoForm.ShowException("Ошибка при сохранении файла", ex, owner);
            }
        }

        public void OpenDocument(IDocumentGuiRepresentation representation)
        {
            if(representation == null || !representation.CanOpen)
                return;
            try
            {
                var documentViewInfo = representation.GetDocumentViewInfo();
                // The name suggested for saving also names the opened file; an empty name opens
                // nothing.
                var filename = representation.FilenameInfo.GetSaveFilename(documentViewInfo.ContentType.FindExtension());
                if(string.IsNullOrEmpty(filename))
                    return;
                // The document's Save method is passed on, not called here.
                CommandShellWrapper.OpenTemporaryFile(filename, documentViewInfo.Save);
            }
            catch(Exception ex)
            {
                ErrorInfoForm.ShowException("Ошибка при открытии файла", ex, owner);
            }
        }

        public void PrintDocument(IDocumentGuiRepresentation representation)
        {
            if(representation == null || !representation.CanPrint)
                return;
            try
            {
                // The printer shows its own dialog; its errors are caught here.
                documentsPrinter.Print(representation);
            }
            catch(Exception ex)
            {
                ErrorInfoForm.ShowException("Ошибка при печати документа", ex, owner);
            }
        }

        private readonly IDocumentsPrinter documentsPrinter;
        private readonly IWin32Window owner;
    }
}
