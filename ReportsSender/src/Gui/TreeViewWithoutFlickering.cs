using System.Windows.Forms;

namespace TelnoVik.GARLENOR.ReportsSender.Gui
{
    /// <summary>
    /// A tree drawn through a buffer, so it does not flicker while it is rebuilt.
    /// </summary>
    public class TreeViewWithoutFlickering : TreeView
    {
        public TreeViewWithoutFlickering()
        {
            DoubleBuffered = true;
        }
    }
}
