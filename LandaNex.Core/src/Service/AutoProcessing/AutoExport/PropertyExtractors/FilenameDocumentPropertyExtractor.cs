/*
 * Exposes the document's file name under the property name "fileName" through the base extractor's
 * delegate registration.
 */
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.AutoProcessing.AutoExport.PropertyExtractors
{
    [UsedImplicitly]
    public class FilenameDocumentPropertyExtractor : BaseDocumentPropertyExtractor<IDocument>
    {
        public FilenameDocumentPropertyExtractor()
        {
            RegisterDelegate("fileName", d => d.FileName);
        }
    }
}
