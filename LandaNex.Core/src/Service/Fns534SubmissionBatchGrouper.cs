/*
 * Batch grouper for FNS 534 submissions whose send and check sizes come from settings, while
 * results are always fetched one task per batch.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Service
{
    using global::TelnoVik.GARLENOR.LandaNex.Core.Settings;

    public class Fns534SubmissionBatchGrouper : DcBatchGrouper, IFns534SubmissionBatchGrouper
    {
        public Fns534SubmissionBatchGrouper(IKELiteCoreSettings settings)
            : base(settings.FnsSubmissionBatchHandlingSettings.SendBatchSize, settings.FnsSubmissionBatchHandlingSettings.CheckBatchSize, 1)
        {
        }
    }
}
