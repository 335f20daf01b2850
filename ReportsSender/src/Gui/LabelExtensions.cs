using System.Windows.Forms;

namespace TelnoVik.GARLENOR.ReportsSender.Gui
{
    public static class LabelExtensions
    {
        /// <summary>
        /// Returns false whenever AutoEllipsis is off, even if the text is cut.
        /// </summary>
        public static bool IsShowingEllipsis(this Label label)
        {
            // Метод PreferredWidth возвращает необходимую ширину для полного текста лейбла.
            return label.AutoEllipsis && label.PreferredWidth > label.Width;
        }
    }
}
