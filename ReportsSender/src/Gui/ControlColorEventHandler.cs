/*
 * Declares the handler signature for events that carry a ControlColorEventArgs.
 */
namespace TelnoVik.GARLENOR.ReportsSender.Gui
{
    public delegate void ControlColorEventHandler(object sender, ControlColorEventArgs e);
}
