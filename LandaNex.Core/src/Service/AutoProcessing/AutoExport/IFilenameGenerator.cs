/*
 * Builds an export file name for a document from its extracted properties and a FileTemplate,
 * optionally passing text through an ITextSanitizer, which may be null; the document, properties
 * and template must not be null.
 */
using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Service.AutoProcessing.AutoExport.Config;
using TelnoVik.GARLENOR.LandaNex.Core.Service.AutoProcessing.AutoExport.Exporters;
using TelnoVik.GARLENOR.LandaNex.Core.Service.AutoProcessing.AutoExport.PropertyExtractors;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.AutoProcessing.AutoExport
{
    public interface IFilenameGenerator
    {
        string GetFilename(
            [NotNull] IDocument document,
            [NotNull] IDocumentProperties documentProperties,
            [NotNull] FileTemplate fileTemplate,
            [CanBeNull] ITextSanitizer textSanitizer);
    }
}
