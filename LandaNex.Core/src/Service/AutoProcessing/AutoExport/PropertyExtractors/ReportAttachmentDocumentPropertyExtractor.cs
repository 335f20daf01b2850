/*
 * Registers one property, "attachmentType", which returns the AttachmentType of a report
 * attachment document without converting it.
 */
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.AutoProcessing.AutoExport.PropertyExtractors
{
    [UsedImplicitly]
    public class ReportAttachmentDocumentPropertyExtractor : BaseDocumentPropertyExtractor<ReportAttachmentDocument>
    {
        public ReportAttachmentDocumentPropertyExtractor()
        {
            RegisterDelegate("attachmentType", d => d.AttachmentType);
        }
    }
}
