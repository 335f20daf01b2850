/*
 * Extends DCCore so that several DCs can share one send or check job. When the subclass enables
 * batching and more than one DC is given, dcBatchGrouper splits them into groups. A group of one
 * gets an ordinary per-DC job, and a larger group gets a job built by the subclass and added to
 * the queue. Jobs the queue refuses come back as null and are dropped. Otherwise the base
 * behaviour is used.
 */
using System.Collections.Generic;
using System.Linq;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Infos;
using TelnoVik.GARLENOR.LandaNex.Core.Service;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Accounts;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Settings;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks;

namespace TelnoVik.GARLENOR.LandaNex.Core
{
    public abstract class BatchDcCore : DCCore
    {
        protected BatchDcCore([NotNull] IJobQueueEditor jobQueueEditor, DCType dcType, [NotNull] IDcBatchGrouper dcBatchGrouper)
            : base(jobQueueEditor, dcType)
        {
            this.dcBatchGrouper = dcBatchGrouper;
        }

        public override Job[] CreateSendJobs(IList<IDC> dcs, bool ignoreCheckErrors = false)
        {
            // With batching off or only one DC, the base path runs. For example, DCs A, B and C
            // grouped as [A,B] and [C] yield one batch job and one single job.
            if(BatchSendEnabled() && dcs.Count > 1)
                return dcBatchGrouper.BatchDcForSendTasks(dcs).Select(batch =>
                                                                          {
                                                                              var dcsToSend = batch.ToArray();
                                                                              if(dcsToSend.Length == 1)
                                                                                  return CreateSendJob(dcsToSend[0], ignoreCheckErrors);
                                                                              return CreateBatchSendJob(dcsToSend, ignoreCheckErrors);
                                                                          }).NotNulls().ToArray();
            return base.CreateSendJobs(dcs, ignoreCheckErrors);
        }

        public override IEnumerable<Job> CreateCheckJobs(IList<IDC> dcs)
        {
            if(BatchCheckEnabled() && dcs.Count > 1)
                return dcBatchGrouper.BatchDcForCheckTasks(dcs).Select(batch =>
                                                                           {
                                                                               var dcsToCheck = batch.ToArray();
                                                                               if(dcsToCheck.Length == 1)
                                                                                   return CreateCheckJob(dcsToCheck[0]);
                                                                               return CreateBatchCheckJob(dcsToCheck);
                                                                           }).NotNulls().ToList();
            return base.CreateCheckJobs(dcs);
        }

        /// <summary>
        /// Subclasses decide whether batching applies, separately for send and check.
        /// </summary>
        protected abstract bool BatchSendEnabled();
        protected abstract bool BatchCheckEnabled();

        [CanBeNull]
        private Job CreateBatchCheckJob(IDC[] dcs)
        {
            // If any DC in the group cannot be checked, the whole group is refused, and the
            // exception carries the first DC that failed CanCheck.
            if(!dcs.All(CanCheck))
                throw new DCActionImpossibleException(dcs.First(dc => !CanCheck(dc)), "проверить");
            var job = GetBatchCheckJob(dcs);
            // The job is returned only when the queue accepted it; otherwise null.
            return jobQueueEditor.AddJob(job) ? job : null;
        }

        [CanBeNull]
        private Job CreateBatchSendJob(IDC[] dcs, bool ignoreCheckErrors = false)
        {
            // Every DC must pass CanSend with the same ignoreCheckErrors flag. The exception
            // carries the batch's first DC.
            if(!dcs.All(dc => CanSend(dc, ignoreCheckErrors)))
                throw new DCActionImpossibleException(dcs.First(), "отправить");
            var job = GetBatchSendJob(dcs, ignoreCheckErrors);
            return jobQueueEditor.AddJob(job) ? job : null;
        }

        /// <summary>
        /// Subclasses only build the batch jobs; queueing is done by the private creators above.
        /// </summary>
        protected abstract Job GetBatchSendJob(IDC[] dcs, bool ignoreCheckErrors);
        protected abstract Job GetBatchCheckJob(IDC[] dcs);

        private readonly IDcBatchGrouper dcBatchGrouper;
    }
}
