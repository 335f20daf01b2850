/*
 * Decides whether a document can be opened in a named editor. It obtains the document's gfv and
 * reads its editors property. For a listed editor, it also reads the fuf size limit, converts that
 * limit to bytes and compares it with the document's content size.
 */
using System;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Tools;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.LandaNexWebEditor
{
    public class DocumentEditorDetector : IDocumentEditorDetector
    {
        [NotNull]
        private readonly IGfvGetter gfvGetter;

        [NotNull]
        private readonly IFormsPropertiesExtractor formsPropertiesExtractor;

        [NotNull]
        private readonly IMemorySizeConverter memorySizeConverter;

        public DocumentEditorDetector([NotNull] IGfvGetter gfvGetter, [NotNull] IFormsPropertiesExtractor formsPropertiesExtractor, [NotNull] IMemorySizeConverter memorySizeConverter)
        {
            this.gfvGetter = gfvGetter ?? throw new ArgumentNullException(nameof(gfvGetter));
            this.formsPropertiesExtractor = formsPropertiesExtractor ?? throw new ArgumentNullException(nameof(formsPropertiesExtractor));
            this.memorySizeConverter = memorySizeConverter ?? throw new ArgumentNullException(nameof(memorySizeConverter));
        }

        /// <summary>
        /// Returns false when the editors property is empty, whitespace, or fails the
        /// ContainsIgnoreCase check for editorName. Otherwise the size check is inclusive: a limit
        /// converting to 1048576 bytes still admits content of exactly 1048576 bytes.
        /// </summary>
        public bool HasEditor(IDocument document, string editorName)
        {
            if(document == null)
                throw new ArgumentNullException(nameof(document));
            if(editorName == null)
                throw new ArgumentNullException(nameof(editorName));

            var gfv = gfvGetter.GetFor(document);

            var editors = formsPropertiesExtractor.FindEditorsProperty(gfv);
            if(string.IsNullOrWhiteSpace(editors) || !editors.ContainsIgnoreCase(editorName))
                return false;

            var fufSizeLimit = formsPropertiesExtractor.FindFufSizeLimitProperty(gfv, editorName);
            var fufSizeLimitOfBytes = memorySizeConverter.ConvertFrom(fufSizeLimit);
            return document.GetContentData().Size <= fufSizeLimitOfBytes;
        }
    }
}
