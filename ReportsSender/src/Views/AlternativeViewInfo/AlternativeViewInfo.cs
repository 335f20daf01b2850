/*
 * Holds one notice. The title and text are fixed at construction, and the buttons and links are
 * kept in the order they are added.
 */
using System.Collections.Generic;

namespace TelnoVik.GARLENOR.ReportsSender.Views.AlternativeViewInfo
{
    public class AlternativeViewInfo : IAlternativeViewInfo
    {
        public AlternativeViewInfo([NotNull] string title, [NotNull] string text)
        {
            Title = title;
            Text = text;
        }

        public void AddButton([NotNull] ViewButtonData buttonData)
        {
            // Duplicates are kept. Buttons returns this same list, so callers can change it
            // directly.
            Buttons.Add(buttonData);
        }

        public void AddLink([NotNull] ViewLinkData linkData)
        {
            Links.Add(linkData);
        }

        public string Title { get; }

        public string Text { get; }

        public IList<ViewButtonData> Buttons { get; } = new List<ViewButtonData>();

        public IList<ViewLinkData> Links { get; } = new List<ViewLinkData>();
    }
}
