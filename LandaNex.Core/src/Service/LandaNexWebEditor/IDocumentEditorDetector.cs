/*
 * Declares checking whether a document has an editor with the given name; both arguments are
 * required.
 */
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.LandaNexWebEditor
{
    public interface IDocumentEditorDetector
    {
        bool HasEditor([NotNull] IDocument document, [NotNull] string editorName);
    }
}
