/*
 * Splits DCs into batches for send tasks and for check tasks, and splits check tasks with
 * documents into batches for getting async check results; every result is never null.
 */
using System.Collections.Generic;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service
{
    public interface IDcBatchGrouper
    {
        [NotNull]
        IEnumerable<IEnumerable<IDC>> BatchDcForSendTasks([NotNull] IEnumerable<IDC> dcs);

        [NotNull]
        IEnumerable<IEnumerable<CheckTaskWithDocument>> BatchDocumentsForGettingAsyncCheckResult([NotNull] List<CheckTaskWithDocument> tasks);

        [NotNull]
        IEnumerable<IEnumerable<IDC>> BatchDcForCheckTasks([NotNull] IEnumerable<IDC> dcs);
    }
}
