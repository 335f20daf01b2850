/*
 * Carries a foreground and background color pair as event data; both are set once in the
 * constructor and read-only afterwards.
 */
using System;
using System.Drawing;

namespace TelnoVik.GARLENOR.ReportsSender.Gui
{
    public class ControlColorEventArgs : EventArgs
    {
        public ControlColorEventArgs(Color foreColor, Color backColor)
        {
            ForeColor = foreColor;
            BackColor = backColor;
        }

        public Color ForeColor { get; private set; }
        public Color BackColor { get; private set; }
    }
}
