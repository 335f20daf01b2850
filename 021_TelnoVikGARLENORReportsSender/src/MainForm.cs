using System.Windows.Forms;

namespace TelnoVik.GARLENOR.ReportsSender
{
    /// <summary>
    /// The main window of the program: the owner of the jobs window and the update dialogs.
    /// </summary>
    public class MainForm : Form
    {
        public MainForm()
        {
            Text = "Отправка отчетности";
            StartPosition = FormStartPosition.CenterScreen;
        }
    }
}
