using TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations
{
    /// <summary>
    /// Turns a document or a proxy into a LandaNexDocument; Get never returns null, while TryGet may.
    /// Invalidate is there to drop what was built for a document.
    /// </summary>
    public interface IFormatsDocumentGetter
    {
        [NotNull]
        LandaNexDocument Get([NotNull] IDocument document, bool addMriCodeInfo = false);
        [NotNull]
        LandaNexDocument Get([NotNull] IDocumentProxy documentProxy);
        void Invalidate([NotNull] IDocument document);
        [CanBeNull]
        LandaNexDocument TryGet([NotNull] IDocumentProxy documentProxy);
    }
}
