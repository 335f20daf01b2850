using TelnoVik.GARLENOR.LandaNex.Core.Data;

namespace TelnoVik.GARLENOR.ReportsSender.Gui.GUIRepresentations
{
    public interface IDocumentViewInfoFactory
    {
        /// <summary>
        /// A non-null text is shown instead of the text read from the document.
        /// </summary>
        [NotNull]
        IDocumentViewInfo Create([NotNull] IDocument document, [CanBeNull] string text = null);
    }
}
