using System.Collections.Generic;

namespace TelnoVik.GARLENOR.ReportsSender.Views.AlternativeViewInfo
{
    /// <summary>
    /// A notice shown in place of a document's content, with the buttons and links it offers.
    /// </summary>
    public interface IAlternativeViewInfo
    {
        [NotNull]
        string Title { get; }

        /// <summary>
        /// Spans in double braces are the texts of the links.
        /// </summary>
        [NotNull]
        string Text { get; }

        [NotNull]
        IList<ViewButtonData> Buttons { get; }

        [NotNull]
        IList<ViewLinkData> Links { get; }
    }
}
