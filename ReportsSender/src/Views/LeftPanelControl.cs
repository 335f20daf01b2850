using System.Windows.Forms;

namespace TelnoVik.GARLENOR.ReportsSender.Views
{
    /// <summary>
    /// The left panel of the main window. The banner is given it; no member is called yet.
    /// </summary>
    public class LeftPanelControl : UserControl
    {
    }
}
