/*
 * Batch grouper for FNS reports that takes all three batch sizes, for sending, checking and
 * fetching results, from the report batch settings.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Service
{
    using global::TelnoVik.GARLENOR.LandaNex.Core.Settings;

    public class FnsReportBatchGrouper : DcBatchGrouper, IFnsReportBatchGrouper
    {
        public FnsReportBatchGrouper(IKELiteCoreSettings settings)
            : base(settings.FnsBatchHandlingSettings.SendReportBatchSize,
                   settings.FnsBatchHandlingSettings.CheckBatchSize,
                   settings.FnsBatchHandlingSettings.CheckResultGettingBatchSize)
        {
        }
    }
}
