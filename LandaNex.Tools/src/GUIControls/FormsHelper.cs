using System.Windows.Forms;

namespace TelnoVik.GARLENOR.LandaNex.Tools.GUIControls
{
    public static class FormsHelper
    {
        /// <summary>
        /// Gives the form the icon of the application's main (first open) form; with no open form
        /// the form keeps its own icon.
        /// </summary>
        public static void SetIconFromMainForm(Form form)
        {
            var mainForm = Application.OpenForms.Count > 0 ? Application.OpenForms[0] : null;
            if (mainForm != null && mainForm != form && mainForm.Icon != null)
                form.Icon = mainForm.Icon;
        }
    }
}
