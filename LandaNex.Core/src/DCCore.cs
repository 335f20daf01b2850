/*
 * Abstract base for the per-type document-circulation cores. Public methods first test the IDC's
 * own CanCheck or CanSend flags, then ask the subclass for a Job through protected factory
 * methods, then hand that job to the single IJobQueueEditor given at construction. Subclasses must
 * supply send, printed-form and log jobs. Check and check-result jobs are optional; unless
 * overridden, they throw DCActionNotSupportedException naming DCType. Methods that return a job
 * return it only when AddJob accepts it and return null otherwise, so callers must handle null.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks;
using TelnoVik.GARLENOR.LandaNex.Tools.EnumDescription;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;
using LandaNex.Common.Tools.Attributes;

namespace TelnoVik.GARLENOR.LandaNex.Core
{
    [InstanceIsThreadSafe]
    public abstract class DCCore : IDCCore
    {
        /// <summary>
        /// jobQueueEditor is required, and a null one raises ArgumentNullException; dcType is
        /// stored as DCType and is quoted in the messages of unsupported actions.
        /// </summary>
        protected DCCore([NotNull] IJobQueueEditor jobQueueEditor, DCType dcType)
        {
            this.jobQueueEditor = jobQueueEditor ?? throw new ArgumentNullException(nameof(jobQueueEditor));
            DCType = dcType;
        }

        public bool CanCheck(IDC dc)
        {
            return dc.CanCheck;
        }

        [CanBeNull]
        public Job CreateCheckJob(IDC dc)
        {
            // Validation comes before the subclass is asked for a job, so a dc whose CanCheck is
            // false raises DCActionImpossibleException and never reaches GetCheckJob.
            if (!CanCheck(dc))
                throw new DCActionImpossibleException(dc, "проверить");
            var job = GetCheckJob(dc);
            // A job the queue editor does not accept (AddJob returns false) is dropped, and null
            // is returned.
            return jobQueueEditor.AddJob(job) ? job : null;
        }

        public virtual IEnumerable<Job> CreateCheckJobs(IList<IDC> dcs)
        {
            // NotNulls removes jobs the queue rejected, and ToList runs the query at once, so
            // every job is queued before return. If one dc cannot be checked, its exception stops
            // the loop, and jobs already queued for earlier dcs stay queued.
            return dcs
                   .Select(CreateCheckJob)
                   .NotNulls()
                   .ToList();
        }

        public bool CanSend(IDC dc, bool ignoreCheckErrors = false)
        {
            // With ignoreCheckErrors the dc's CanSendWithErrors flag decides instead of CanSend,
            // so the same dc can pass with true and fail with false.
            return ignoreCheckErrors
                       ? dc.CanSendWithErrors
                       : dc.CanSend;
        }

        [CanBeNull]
        public Job CreateSendJob(IDC dc, bool ignoreCheckErrors = false)
        {
            if (!CanSend(dc, ignoreCheckErrors))
                throw new DCActionImpossibleException(dc, "отправить");
            var job = GetSendJob(dc, ignoreCheckErrors);
            return jobQueueEditor.AddJob(job) ? job : null;
        }

        [NotNull]
        public virtual Job[] CreateSendJobs(IList<IDC> dcs, bool ignoreCheckErrors = false)
        {
            // Same shape as CreateCheckJobs: rejected jobs are filtered out, and ToArray queues
            // every job before returning.
            return dcs
                   .Select(dc => CreateSendJob(dc, ignoreCheckErrors))
                   .NotNulls()
                   .ToArray();
        }

        public IEnumerable<Job> CreateRequestPrintedFormJobs(IDC dc)
        {
            // The Where is deferred: AddJob runs only while the caller enumerates the result, runs
            // again on each further enumeration, and only accepted jobs are yielded.
            return GetRequestPrintedFormJobs(dc)
                .Where(job => jobQueueEditor.AddJob(job));
        }

        public void RetrieveLog([NotNull] IAccount account, bool operationIsAutomatic)
        {
            var job = CreateRetrieveLogJob(account);
            job.IsAutomatic = operationIsAutomatic;
            jobQueueEditor.AddJob(job);
        }

        public void RetrieveAllLog([NotNull] IAccount account)
        {
            var job = CreateRetrieveAllLogJob(account);
            jobQueueEditor.AddJob(job);
        }

        public void RetrieveLog([NotNull] ICollection<IAccount> accounts, bool operationIsAutomatic)
        {
            foreach (var account in accounts)
                RetrieveLog(account, operationIsAutomatic);
        }

        public void RetrieveCheckResults([NotNull] ICollection<IAccount> accounts)
        {
            // Each account gets its own queued check-results job; the returned jobs or nulls are
            // discarded.
            accounts.ForEach(x =>
                {
                    CreateRetrieveCheckResultsJob(x);
                });
        }

        public Job CreateRetrieveCheckResultsJob([NotNull] IAccount account)
        {
            var job = GetRetrieveCheckResultsJob(account);
            return jobQueueEditor.AddJob(job) ? job : null;
        }

        public DCType DCType { get; private set; }

        public ICollection<IJob> RequestLog(IEnumerable<IAccount> accounts)
        {
            // Request-log jobs are only built and returned here, not passed to jobQueueEditor;
            // ToList builds one job per account at once.
            return accounts
                   .Select(CreateRequestLogJob)
                   .ToList();
        }

        public ICollection<IJob> RequestLogForPeriod([NotNull] IEnumerable<IAccount> accounts, DateTime start, DateTime finish)
        {
            // As with RequestLog, one job is built per account with the same start and finish, and
            // none is queued here.
            var jobs = accounts.Select(account => CreateRequestLogJobForPeriod(account, start, finish));
            return jobs.ToList();
        }

        protected abstract Job GetSendJob(IDC dc, bool ignoreCheckErrors);
        protected virtual Job GetCheckJob(IDC dc)
        {
            throw new DCActionNotSupportedException(DCType, "Проверить");
        }
        protected abstract IEnumerable<Job> GetRequestPrintedFormJobs(IDC dc);

        protected virtual Job GetRetrieveCheckResultsJob(IAccount account)
        {
            throw new DCActionNotSupportedException(DCType, "Получить результат проверки");
        }

        protected abstract Job CreateRetrieveLogJob(IAccount account);
        protected abstract Job CreateRetrieveAllLogJob(IAccount account);
        protected abstract IJob CreateRequestLogJob(IAccount account);

        protected abstract IJob CreateRequestLogJobForPeriod(IAccount account, DateTime from, DateTime to);

        public class DCActionNotSupportedException : ApplicationException
        {
            public DCActionNotSupportedException(DCType dcType, string action)
                : base(string.Format("Для документооборота с типом \"{0}\" операция \"{1}\" не поддерживается",
                                     dcType.GetEnumDescription(), action))
            {
            }
        }

        public class DCActionImpossibleException : ApplicationException
        {
            /// <summary>
            /// The message combines the dc's type description, its numeric id and the action text
            /// passed by the caller.
            /// </summary>
            public DCActionImpossibleException(IDC dc, string action)
                : base(string.Format("Документооборот (\"{0}\", \"{1}\") нельзя {2}", dc.DCType.GetEnumDescription(),
                                     dc.Id.ToNumericString(), action))
            {
            }
        }

        [NotNull]
        protected readonly IJobQueueEditor jobQueueEditor;
    }
}
