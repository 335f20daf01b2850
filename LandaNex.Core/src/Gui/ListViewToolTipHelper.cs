/*
 * Shows a per-cell tooltip on a ListView. Each mouse move finds the item and subitem under the
 * pointer, asks the converter for text for that item and its column, and sets a single tooltip for
 * the whole list view. Dispose unhooks the handler, drops the references and disposes the tooltip.
 * It only acts once, and later calls do nothing.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace TelnoVik.GARLENOR.LandaNex.Core.Gui
{
    public class ListViewToolTipHelper : IDisposable
    {
        public ListViewToolTipHelper(ListView listView, IContainer container, ItemToToolTipTextConverter converter)
        {
            this.listView = listView;
            this.converter = converter;
            this.listView.MouseMove += listView_MouseMove;
            // The ToolTip(IContainer) constructor adds the tooltip to the given container as a
            // component.
            toolTip = new ToolTip(container);
        }

        public void Dispose()
        {
            if (!disposed)
            {
                listView.MouseMove -= listView_MouseMove;
                listView = null;
                converter = null;
                toolTip.Dispose();
                toolTip = null;
                disposed = true;
            }
        }

        private void listView_MouseMove(object sender, MouseEventArgs e)
        {
            ListViewItem item = listView.GetItemAt(e.X, e.Y);
            // The text stays empty when the pointer is over no item or no subitem, and setting it
            // clears the tooltip.
            string tooltipText = string.Empty;
            if (item != null)
            {
                ListViewItem.ListViewSubItem subItem = item.GetSubItemAt(e.X, e.Y);
                if (subItem != null)
                {
                    // The first subitem of a ListViewItem is the item's own text, so subitem index
                    // 0 maps to column 0, index 1 to column 1, and so on.
                    int columnIndex = item.SubItems.IndexOf(subItem);
                    tooltipText = converter(item, listView.Columns[columnIndex]);
                }
            }
            // SetToolTip is called only when the text differs from the current one, not on every
            // mouse move within the same cell.
            if (tooltipText != toolTip.GetToolTip(listView))
            {
                toolTip.SetToolTip(listView, tooltipText);
            }
        }

        public delegate string ItemToToolTipTextConverter([NotNull] ListViewItem item, [NotNull] ColumnHeader column);

        private bool disposed;
        private ListView listView;
        private ItemToToolTipTextConverter converter;
        private ToolTip toolTip;
    }
}
