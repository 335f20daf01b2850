/*
 * Holds the title and file-filter name that a representation supplies for its save dialog.
 */
namespace TelnoVik.GARLENOR.ReportsSender.Gui.GUIRepresentations
{
	public class SaveFileDialogInfo
	{
		public SaveFileDialogInfo(string dialogTitle, string filesFilterName)
		{
			DialogTitle = dialogTitle;
			FilesFilterName = filesFilterName;
		}

		public string DialogTitle { get; set; }

		public string FilesFilterName { get; set; }
	}
}
