/*
 * Exposes the response document's DocumentType as "ionDocumentType". This name is distinct from
 * the "documentType" property that DocumentPropertyExtractor registers.
 */
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.ION;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.AutoProcessing.AutoExport.PropertyExtractors
{
    [UsedImplicitly]
    public class FnsIonResponseDocumentPropertyExtractor : BaseDocumentPropertyExtractor<FnsIonResponseDocument>
    {
        public FnsIonResponseDocumentPropertyExtractor()
        {
            RegisterDelegate("ionDocumentType", d => d.DocumentType);
        }
    }
}
