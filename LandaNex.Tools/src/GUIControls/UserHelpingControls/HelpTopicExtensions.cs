using System.Windows.Forms;

using TelnoVik.GARLENOR.LandaNex.Tools.Browsers;

namespace TelnoVik.GARLENOR.LandaNex.Tools.GUIControls.UserHelpingControls
{
    public static class HelpTopicExtensions
    {
        /// <summary>
        /// Opens the help page in the browser; when it cannot be opened, tells the user where the page is.
        /// </summary>
        public static void ShowHelpTopic(this Control owner, string url, IBrowser browser)
        {
            var result = browser.TryOpen(url);
            if(result.OpeningException != null)
                MessageBox.Show(owner, "Не удалось открыть справку в браузере. Откройте страницу вручную:\n" + url, "Справка", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
    }
}
