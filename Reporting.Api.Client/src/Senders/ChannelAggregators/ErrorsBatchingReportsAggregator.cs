/*
 * Merges repeated error reports into one dictionary entry with a counter, so each error goes out
 * at most once per sendDelay unless a pull is forced. The first time a report is added,
 * OnReportsReady is raised; later adds only increase its count. GetReports copies due entries into
 * new ErrorReport objects that carry their counts, resets the counts and moves each entry's next
 * peek time forward. Which reports count as the same depends on the key's equality.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Reporting.Api.Models.Reports;

namespace Reporting.Api.Client.Senders.ChannelAggregators
{
    public class ErrorsBatchingReportsAggregator : IReportsAggregator<IErrorReport>
    {
        private readonly int maxBatchSize;
        private readonly TimeSpan sendDelay;
        private object lockObj = new object();

        private class BatchInfo
        {
            public int TimesOccured { get; set; }
            /// <summary>
            /// MinValue makes a new entry due at once.
            /// </summary>
            public DateTime NextPeekTime { get; set; } = DateTime.MinValue;
        }

        private readonly Dictionary<IErrorReport, BatchInfo> errorsCollection = new Dictionary<IErrorReport, BatchInfo>();

        /// <inheritdoc/>
        public event Action OnReportsReady;

        public ErrorsBatchingReportsAggregator(int maxBatchSize, TimeSpan sendDelay)
        {
            if (maxBatchSize <= 0)
                throw new ArgumentException("MaxBatchSize should be bigger than 0");
            this.maxBatchSize = maxBatchSize;
            this.sendDelay = sendDelay;
        }

        /// <inheritdoc/>
        public void AddReport(IErrorReport report)
        {
            var isBatchReady = false;
            lock (lockObj)
            {
                BatchInfo errors;
                if (!errorsCollection.TryGetValue(report, out errors))
                {
                    errors = new BatchInfo();
                    errorsCollection[report] = errors;
                    // Only a first sighting signals readiness; repeats wait for a later pull to
                    // collect them.
                    isBatchReady = true;
                }
                errors.TimesOccured ++;
            }
            if (isBatchReady)
                OnReportsReady?.Invoke();
        }

        public IErrorReport[] GetReports(bool forcePull)
        {
            lock (lockObj)
            {
                var result = errorsCollection
                    .Where(x => x.Value.TimesOccured > 0 && (forcePull || x.Value.NextPeekTime < DateTime.Now))
                    .Take(maxBatchSize)
                    .Select(x =>
                                {
                                    var error = new ErrorReport(x.Key.LogEventInfo, x.Key.Exception, x.Key.AdditionalInfo)
                                    {
                                        TimesOccured = x.Value.TimesOccured
                                    };
                                    // These resets run inside Select, so they apply only to
                                    // entries that ToArray actually materialises, which is at most
                                    // maxBatchSize, and they run while the lock is still held.
                                    x.Value.TimesOccured = 0;
                                    x.Value.NextPeekTime = DateTime.Now.Add(sendDelay);
                                    return error;
                                })
                    .ToArray();
                return result;
            }
        }
    }
}
