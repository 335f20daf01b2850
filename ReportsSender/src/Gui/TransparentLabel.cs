/*
 * Draws a label's text straight onto a window that lets its parent show through. The background
 * paint is skipped, and the text is drawn on each OnPaint and again after every WM_PAINT the base
 * window handles. Its position is computed from TextAlign and RightToLeft. Changing the text,
 * font, direction or alignment recreates the window handle so that the control is drawn anew.
 */
using System.Drawing;
using System.Windows.Forms;

namespace TelnoVik.GARLENOR.ReportsSender.Gui
{
    public class TransparentLabel : Control
    {
        private const int WM_PAINT = 0x000F;

        private ContentAlignment textAlign = ContentAlignment.TopLeft;

        public TransparentLabel()
        {
            TabStop = false;
        }

        protected override CreateParams CreateParams
        {
            get
            {
                var cp = base.CreateParams;
                cp.ExStyle |= 0x20; // WS_EX_TRANSPARENT
                return cp;
            }
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            //do not use default background rendering
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            DrawText();
        }

        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);
            if(m.Msg == WM_PAINT)
                DrawText();
        }

        private void DrawText()
        {
            // Draws with a fresh Graphics for the whole control rather than a paint event's, so it
            // works from WndProc as well as from OnPaint.
            using(Graphics g = CreateGraphics())
            {
                using(var brush = new SolidBrush(ForeColor))
                {
                    var textSize = g.MeasureString(Text, Font);
                    float textY = 0;
                    switch(textAlign)
                    {
                    case ContentAlignment.MiddleLeft:
                    case ContentAlignment.MiddleCenter:
                    case ContentAlignment.MiddleRight:
                        // For example, a height of 20 and text 13 high give a top of 3.5; top
                        // alignments keep 0.
                        textY = (Height - textSize.Height)/2;
                        break;
                    case ContentAlignment.BottomLeft:
                    case ContentAlignment.BottomCenter:
                    case ContentAlignment.BottomRight:
                        textY = Height - textSize.Height;
                        break;
                    }
                    float textX = -1;
                    switch(textAlign)
                    {
                    case ContentAlignment.TopLeft:
                    case ContentAlignment.MiddleLeft:
                    case ContentAlignment.BottomLeft:
                        // Left alignment starts one pixel left of the edge; with RightToLeft set
                        // it is mirrored to end at the right edge.
                        textX = RightToLeft == RightToLeft.Yes ? Width - textSize.Width : -1;
                        break;
                    case ContentAlignment.TopCenter:
                    case ContentAlignment.MiddleCenter:
                    case ContentAlignment.BottomCenter:
                        textX = (Width - textSize.Width)/2;
                        break;
                    case ContentAlignment.TopRight:
                    case ContentAlignment.MiddleRight:
                    case ContentAlignment.BottomRight:
                        // Right alignment ends the text at the right edge, or starts it at -1 when
                        // RightToLeft is set.
                        textX = RightToLeft == RightToLeft.Yes ? -1 : Width - textSize.Width;
                        break;
                    }
                    g.DrawString(Text, Font, brush, textX, textY);
                }
            }
        }

        public override string Text
        {
            get { return base.Text; }
            set
            {
                base.Text = value;
                // Recreating the handle rebuilds the window, which is then painted again with the
                // new text.
                RecreateHandle();
            }
        }

        public override RightToLeft RightToLeft
        {
            get { return base.RightToLeft; }
            set
            {
                base.RightToLeft = value;
                RecreateHandle();
            }
        }

        public override Font Font
        {
            get { return base.Font; }
            set
            {
                base.Font = value;
                RecreateHandle();
            }
        }

        public ContentAlignment TextAlign
        {
            get { return textAlign; }
            set
            {
                textAlign = value;
                // Alignment is read only when drawing, so the handle is recreated to force a
                // redraw in the new position.
                RecreateHandle();
            }
        }
    }
}
