/*
 * An immutable button of a notice: its caption, the action it asks for and whether it is the
 * default.
 */
namespace TelnoVik.GARLENOR.ReportsSender.Views.AlternativeViewInfo
{
    public class ViewButtonData
    {
        public ViewButtonData([NotNull] string text, ViewButtonAction action, bool isDefault)
        {
            Text = text;
            Action = action;
            IsDefault = isDefault;
        }

        [NotNull]
        public string Text { get; }

        public ViewButtonAction Action { get; }

        /// <summary>
        /// The button is the notice's default one.
        /// </summary>
        public bool IsDefault { get; }
    }
}
