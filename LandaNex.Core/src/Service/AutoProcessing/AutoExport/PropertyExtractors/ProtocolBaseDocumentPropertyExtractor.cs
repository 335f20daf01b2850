/*
 * Registers one property, "status", which returns the Status of any ProtocolBase document without
 * converting it to text.
 */
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.MNSReport;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.AutoProcessing.AutoExport.PropertyExtractors
{
    [UsedImplicitly]
    public class ProtocolBaseDocumentPropertyExtractor : BaseDocumentPropertyExtractor<ProtocolBase>
    {
        public ProtocolBaseDocumentPropertyExtractor()
        {
            RegisterDelegate("status", d => d.Status);
        }
    }
}
