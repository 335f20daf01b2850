/*
 * Marker event arguments that let click handlers tell timer-driven clicks from user clicks.
 */
using System;

namespace TelnoVik.GARLENOR.LandaNex.Core.Gui
{
    public class EventArgsTimer : EventArgs
    {
    }
}
