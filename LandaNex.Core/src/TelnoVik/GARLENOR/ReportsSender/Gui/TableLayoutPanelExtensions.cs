/*
 * Returns the pixel height of the TableLayoutPanel row holding a control, and throws
 * ArgumentException when GetRow returns -1 for a control not placed in it.
 */
using System;
using System.Windows.Forms;

namespace TelnoVik.GARLENOR.ReportsSender.Gui
{
    public static class TableLayoutPanelExtensions
    {
        public static int GetRowHeight(this TableLayoutPanel tableLayoutPanel, Control control)
        {
            var row = tableLayoutPanel.GetRow(control);
            if(row == -1)
                throw new ArgumentException("Control не найден");
            return tableLayoutPanel.GetRowHeights()[row];
        }
    }
}
