using System.Windows.Forms;

namespace TelnoVik.GARLENOR.ReportsSender.Views.DCList
{
    /// <summary>
    /// The list of docflows of the main window. The banner is given it; no member is called yet.
    /// </summary>
    public class DCListView : UserControl
    {
    }
}
