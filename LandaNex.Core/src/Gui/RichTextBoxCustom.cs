/*
 * A RichTextBox that can highlight every occurrence of a string, exposes Text through
 * TextNormalizer line-ending conversion, and can draw its own one-pixel border. For FixedSingle,
 * the native border is switched off and the reported style is kept in a field. Margin is stored
 * one pixel larger on each side, and a rectangle is painted on the parent after each WM_PAINT,
 * just outside the control's bounds.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using TelnoVik.GARLENOR.LandaNex.Tools;

namespace TelnoVik.GARLENOR.LandaNex.Core.Gui
{
    public class RichTextBoxCustom : RichTextBox
    {
        public RichTextBoxCustom()
        {
            // With HideSelection false the selection stays visible when the control loses focus.
            HideSelection = false;
            // The field starts from the base control's current style, so the getter reports it
            // before any value is assigned.
            borderStyle = base.BorderStyle;
        }

        public List<int> FindTextAndSelect(string text, Color backColor)
        {
            // The selection is hidden while the loop moves it from match to match, and shown again
            // afterwards.
            HideSelection = true;
            var indexies = new List<int>();
            var startIndex = 0;
            var index = 0;

            // index starts at 0 only so the loop is entered. The loop ends once Find returns -1 or
            // the search start passes the end of the text.
            while (index > -1 && startIndex < Text.Length)
            {
                index = Find(text, startIndex, Text.Length, RichTextBoxFinds.NoHighlight);

                if (index > -1)
                {
                    Select(index, text.Length);
                    SelectionBackColor = backColor;
                    indexies.Add(index);
                    // The search resumes after the match, so matches never overlap. Searching "aa"
                    // in "aaaa" returns 0 and 2, not 0, 1 and 2.
                    startIndex = index + text.Length;
                }
            }

            HideSelection = false;
            // The returned list holds the start of each highlighted match, and the selection is
            // left on the last match.
            return indexies;
        }

        public void DeselectText()
        {
            // The highlight is cleared by painting the whole text with the control's BackColor,
            // not by undoing each match.
            SelectAll();
            SelectionBackColor = BackColor;
            DeselectAll();
        }

        public void ScrollToAndSelect(int index, int length)
        {
            Select(index, length);
            // The caret is placed at the start of the range so that ScrollToCaret brings the
            // beginning of the selection into view.
            SelectionStart = index;
            ScrollToCaret();
        }

        public override string Text
        {
            // Reads pass through NormalizeLineEndings and writes through DeNormalizeLineEndings,
            // so callers always see the normalized form.
            get { return TextNormalizer.NormalizeLineEndings(base.Text); }
            set { base.Text = TextNormalizer.DeNormalizeLineEndings(value); }
        }

        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public BorderStyle BorderStyle
        {
            get { return borderStyle; }
            // The requested style is kept in the field. For FixedSingle the native border becomes
            // None, and the single border is drawn by DrawSingleBorder instead.
            set
            {
                borderStyle = value;
                base.BorderStyle = borderStyle == BorderStyle.FixedSingle ? BorderStyle.None : borderStyle;
            }
        }

        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public new Padding Margin
        {
            get
            {
                // Only FixedSingle adjusts the value. The getter subtracts the pixel the setter
                // added, so a margin of 3 is stored as 4 and reads back as 3.
                if (BorderStyle != BorderStyle.FixedSingle)
                    return base.Margin;

                return new Padding(
                    base.Margin.Left - 1,
                    base.Margin.Top - 1,
                    base.Margin.Right - 1,
                    base.Margin.Bottom - 1);
            }
            set
            {
                // The adjustment depends on BorderStyle at the time of assignment. Setting Margin
                // 3 under Fixed3D stores 3, and switching to FixedSingle afterwards makes it read
                // 2, so BorderStyle should be set first.
                base.Margin = BorderStyle == BorderStyle.FixedSingle
                                  ? new Padding(
                                      value.Left + 1,
                                      value.Top + 1,
                                      value.Right + 1,
                                      value.Bottom + 1)
                                  : value;
            }
        }

        protected override void WndProc(ref Message m)
        {
            // The base paints first, and the border is drawn on top of the finished paint.
            base.WndProc(ref m);
            if (m.Msg == WmPaint && BorderStyle == BorderStyle.FixedSingle)
            {
                DrawSingleBorder();
            }
        }

        private void DrawSingleBorder()
        {
            // The rectangle is in parent coordinates, one pixel outside each edge. DrawRectangle
            // covers width + 1 pixels, so the right line falls at Left + Width, just past the
            // control.
            var r = new Rectangle(Left - 1, Top - 1, Width + 1, Height + 1);
            // The border is drawn on the parent's surface, so this needs a non-null Parent.
            using (var g = Parent.CreateGraphics())
            using (var p = new Pen(SystemColors.ControlDarkDark, 1))
            {
                g.DrawRectangle(p, r);
            }
        }

        /// <summary>
        /// The Win32 WM_PAINT message id.
        /// </summary>
        private const int WmPaint = 15;

        private BorderStyle borderStyle;
    }
}
