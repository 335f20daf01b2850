/*
 * Splits document circulations or check tasks into batches of configured sizes, grouping by
 * account first so no batch mixes accounts. Separate sizes apply to sending, checking and fetching
 * check results, and each must be positive. Batching is lazy, so groups are formed only when the
 * result is enumerated.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Service
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using global::TelnoVik.GARLENOR.LandaNex.Core.Data;

    public class DcBatchGrouper : IDcBatchGrouper
    {
        private readonly int sendBatchSize;
        private readonly int checkBatchSize;
        private readonly int gettingResultBatchSize;

        public DcBatchGrouper(int sendBatchSize, int checkBatchSize, int gettingResultBatchSize)
        {
            if (sendBatchSize <= 0)
                throw new ArgumentException("Размер группы для отправки должен быть положительным");
            if (checkBatchSize <= 0)
                throw new ArgumentException("Размер группы для проверки должен быть положительным");
            if (gettingResultBatchSize <= 0)
                throw new ArgumentException("Размер группы для выгрузки результатов проверки должен быть положительным");
            this.sendBatchSize = sendBatchSize;
            this.checkBatchSize = checkBatchSize;
            this.gettingResultBatchSize = gettingResultBatchSize;
        }

        public IEnumerable<IEnumerable<IDC>> BatchDcForSendTasks(IEnumerable<IDC> dcs)
        {
            return dcs
                .GroupBy(dc => dc.Account)
                .SelectMany(group => Batch(group, sendBatchSize));
        }

        public IEnumerable<IEnumerable<CheckTaskWithDocument>> BatchDocumentsForGettingAsyncCheckResult(List<CheckTaskWithDocument> tasks)
        {
            return tasks
                .GroupBy(task => task.Document.DC.Account)
                .SelectMany(group => Batch(group, gettingResultBatchSize));
        }

        public IEnumerable<IEnumerable<IDC>> BatchDcForCheckTasks(IEnumerable<IDC> dcs)
        {
            // For checks, circulations with a null account are never batched together: each is
            // yielded as its own single-item batch, while accounts with a value are cut into
            // checkBatchSize chunks.
            foreach (var dcGroup in dcs.GroupBy(dc => dc.Account))
                if (dcGroup.Key == null)
                    foreach (var dc in dcGroup)
                        yield return new[]
                            {
                                dc
                            };
                else
                    foreach (var batch in Batch(dcGroup, checkBatchSize))
                        yield return batch;
        }

        /// <summary>
        /// Fills a fresh array of the given size and yields it when full; a remaining partial array
        /// is trimmed with Take. For 7 items and size 3 this yields [1,2,3], [4,5,6], [7]; an empty
        /// source yields nothing.
        /// </summary>
        private static IEnumerable<IEnumerable<T>> Batch<T>(IEnumerable<T> source, int size)
        {
            T[] batch = null;
            var index = 0;
            foreach (var item in source)
            {
                if (batch == null)
                    batch = new T[size];
                batch[index++] = item;
                if (index == size)
                {
                    yield return batch;
                    batch = null;
                    index = 0;
                }
            }

            if (index > 0)
                yield return batch.Take(index);
        }
    }
}
