namespace TelnoVik.GARLENOR.ReportsSender.Views.AlternativeViewInfo
{
    public class ViewLinkDataGenerator
    {
        /// <summary>
        /// Opening a web page is the only kind of link the notices have.
        /// </summary>
        [NotNull]
        public ViewLinkData CreateUrlLinkData([NotNull] string linkText, [NotNull] string url)
        {
            return new ViewLinkData(linkText, url);
        }
    }
}
