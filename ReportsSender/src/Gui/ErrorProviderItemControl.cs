/*
 * Ties one control to an ErrorProvider that several items can share, so callers set or clear that
 * control's icon text without holding either object. Each item touches only its own control's
 * entry in the provider.
 */
using System.Windows.Forms;

namespace TelnoVik.GARLENOR.ReportsSender.Gui
{
    /// <summary>
    /// The error icon of one control, shown through a shared ErrorProvider.
    /// </summary>
    internal class ErrorProviderItemControl
    {
        public ErrorProviderItemControl([NotNull] ErrorProvider errorProvider, [NotNull] Control control)
        {
            this.errorProvider = errorProvider;
            this.control = control;
        }

        public void ShowError([NotNull] string message)
        {
            // The message replaces whatever text this control's icon showed before, including text
            // set through another item bound to the same control.
            errorProvider.SetError(control, message);
        }

        public void ClearError()
        {
            errorProvider.SetError(control, "");
        }

        private readonly ErrorProvider errorProvider;
        private readonly Control control;
    }
}
