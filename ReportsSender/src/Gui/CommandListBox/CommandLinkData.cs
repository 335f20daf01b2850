using System;

namespace TelnoVik.GARLENOR.ReportsSender.Gui.CommandListBox
{
    /// <summary>
    /// A command offered as a link: its text and what a click on it does.
    /// </summary>
    public class CommandLinkData
    {
        public CommandLinkData([NotNull] string text, [NotNull] Action onClick)
        {
            Text = text;
            OnClick = onClick;
        }

        [NotNull]
        public string Text { get; }

        [NotNull]
        public Action OnClick { get; }
    }
}
