/*
 * Registers one getter, 'sendTime', that returns SendTime for any document assignable to
 * Confirmation. The registration happens in each instance's constructor.
 */
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.MNSReport;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.AutoProcessing.AutoExport.PropertyExtractors
{
    [UsedImplicitly]
    public class ConfirmationDocumentPropertyExtractor : BaseDocumentPropertyExtractor<Confirmation>
    {
        public ConfirmationDocumentPropertyExtractor()
        {
            RegisterDelegate("sendTime", d => d.SendTime);
        }
    }
}
