/*
 * Two plain option holders for batched processing, one for reports and one for submissions: a
 * master flag, per-stage flags that default to false, and batch sizes preset to 10, except 30 for
 * fetching check results.
 */
using System.Xml.Serialization;

namespace TelnoVik.GARLENOR.LandaNex.Core.Settings
{
    public class FnsReportBatchHandlingSettings
    {
        public bool BatchHandlingEnabled { get; set; }

        public bool BatchAsyncCheckEnabled { get; set; }
        public bool BatchCheckResultGettingEnabled { get; set; }
        public bool BatchSendReportEnabled { get; set; }


        public int CheckBatchSize { get; set; } = 10;
        public int CheckResultGettingBatchSize { get; set; } = 30;
        public int SendReportBatchSize { get; set; } = 10;
    }
    
    /// <summary>
    /// Has the same shape as the report settings, but with only check and send stages, each with a
    /// default batch size of 10.
    /// </summary>
    public class FnsSubmissionBatchHandlingSettings
    {
        public bool BatchHandlingEnabled { get; set; }

        public bool BatchCheckEnabled { get; set; }
        public bool BatchSendingEnabled { get; set; }

        public int CheckBatchSize { get; set; } = 10;
        public int SendBatchSize { get; set; } = 10;

    }
}
