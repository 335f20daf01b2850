/*
 * List box that paints its items through the usual DrawItem path from its own OnPaint, and shows a
 * centered message while it has no items. The message label sits in a full-size table panel over
 * the list. The panel's visibility is recalculated on every window message.
 */
using System.Drawing;
using System.Windows.Forms;
using ListBox = System.Windows.Forms.ListBox;

namespace TelnoVik.GARLENOR.ReportsSender.Gui
{
    public class ListBoxExtended : ListBox
    {
        public ListBoxExtended()
        {
            // UserPaint makes Windows Forms call OnPaint for the whole control; double buffering
            // and redraw on resize apply to that painting.
            SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);

            emptyMessagePanel = new TableLayoutPanel {Dock = DockStyle.Fill, Parent = this, RowCount = 1, ColumnCount = 1};
            emptyMessagePanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100));
            emptyMessagePanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            // Anchor None in the single cell centers the label, and the 50-pixel margin keeps it
            // off the edges.
            emptyMessageLabel = new Label {Text = "", AutoSize = true, Parent = emptyMessagePanel, Margin = new Padding(50), Anchor = AnchorStyles.None, TextAlign = ContentAlignment.MiddleCenter};
        }

        public new void RecreateHandle()
        {
            base.RecreateHandle();
        }

        public void InvalidateItem(int index)
        {
            // Negative indexes, such as SelectedIndex -1 when nothing is selected, are ignored.
            if(index >= 0)
                Invalidate(GetItemRectangle(index));
        }

        protected override void WndProc(ref Message m)
        {
            // Checked before each message is handled, so adding the first item or removing the
            // last hides or shows the message on the next message.
            emptyMessagePanel.Visible = Items.Count == 0;
            base.WndProc(ref m);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Region regionToPaint = new Region(e.ClipRectangle);
            e.Graphics.FillRegion(new SolidBrush(BackColor), regionToPaint);

            if (Items.Count > 0)
            {
                for(int index = 0; index < Items.Count; ++index)
                {
                    System.Drawing.Rectangle itemRectangle = GetItemRectangle(index);
                    if (e.ClipRectangle.IntersectsWith(itemRectangle))
                    {
                        // Items count as selected by SelectedIndex in single mode and by
                        // SelectedIndices in both multi modes; with SelectionMode.None every item
                        // is drawn in the default state.
                        var state = (SelectionMode == SelectionMode.One && SelectedIndex == index) || (SelectionMode == SelectionMode.MultiSimple && SelectedIndices.Contains(index)) || (SelectionMode == SelectionMode.MultiExtended && SelectedIndices.Contains(index)) ? DrawItemState.Selected : DrawItemState.Default;
                        OnDrawItem(new DrawItemEventArgs(e.Graphics, Font, itemRectangle, index, state, ForeColor, BackColor));
                        regionToPaint.Complement(itemRectangle);
                    }
                }
            }
            base.OnPaint(e);
        }

        public string EmptyListMessage
        {
            get { return emptyMessageLabel.Text; }
            set { emptyMessageLabel.Text = value; }
        }

        private readonly TableLayoutPanel emptyMessagePanel;
        private readonly Label emptyMessageLabel;
    }
}
