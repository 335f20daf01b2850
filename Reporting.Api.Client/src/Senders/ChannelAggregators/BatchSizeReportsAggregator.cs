/*
 * Gathers reports into a shared list and raises OnReportsReady once the list holds at least
 * maxBatchSize of them. GetReports then takes up to maxBatchSize from the front. Adding and taking
 * run under one lock, and the event is raised after that lock is released.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Reporting.Api.Models.Reports;

namespace Reporting.Api.Client.Senders.ChannelAggregators
{
    public class BatchSizeReportsAggregator<TReport> : IReportsAggregator<TReport>
        where TReport : class, IReport
    {
        private readonly int maxBatchSize;
        private List<TReport> reportsCollection = new List<TReport>();
        private readonly object lockObj = new object();

        /// <inheritdoc/>
        public event Action OnReportsReady;

        public BatchSizeReportsAggregator(int maxBatchSize)
        {
            if (maxBatchSize <= 0)
                throw new ArgumentException("MaxBatchSize should be bigger than 0");
            this.maxBatchSize = maxBatchSize;
        }

        /// <inheritdoc/>
        public void AddReport(TReport report)
        {
            var isBatchReady = false;
            lock (lockObj)
            {
                reportsCollection.Add(report);
                // Fires on every add once the count reaches the limit. With limit 10 it fires on
                // the 10th, the 11th and each later add until a take brings the count below 10.
                if (reportsCollection.Count >= maxBatchSize)
                    isBatchReady = true;
            }
            if (isBatchReady)
                OnReportsReady?.Invoke();
        }

        /// <summary>
        /// forcePull is not used here, and an empty list gives an empty array. For example, 25
        /// stored reports with limit 10 give 10 and leave 15, in their order of arrival.
        /// </summary>
        public TReport[] GetReports(bool forcePull)
        {
            TReport[] reports;
            lock (lockObj)
            {
                reports = reportsCollection.Take(maxBatchSize).ToArray();
                reportsCollection =
                    reportsCollection
                        .Skip(maxBatchSize)
                        .ToList();
            }
            return reports;
        }
    }
}
