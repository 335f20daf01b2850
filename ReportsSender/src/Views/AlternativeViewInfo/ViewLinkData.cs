namespace TelnoVik.GARLENOR.ReportsSender.Views.AlternativeViewInfo
{
    /// <summary>
    /// A link inside a notice's text: the braced span equal to LinkText opens Url.
    /// </summary>
    public class ViewLinkData
    {
        public ViewLinkData([NotNull] string linkText, [NotNull] string url)
        {
            LinkText = linkText;
            Url = url;
        }

        [NotNull]
        public string LinkText { get; }

        [NotNull]
        public string Url { get; }
    }
}
