/*
 * Base for queued jobs: each job gets a new Guid, starts Unprocessed, and raises a JobChangedEvent
 * on the notification bus whenever its State really changes. CanExecute, CanSkip and CanCancel all
 * delegate to one continuation-capability object, which is chosen once in the constructor. Skip
 * and Cancel check that object before setting the state. EqualsJob treats jobs of the same runtime
 * type as duplicates unless one is Unprocessed and the other is finished. Derived jobs supply the
 * text, the task types, the main-task test, the subjects, and Init and IsActual against an
 * IDCManager.
 */
using System;
using System.Collections.Generic;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Container;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Notification;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Notification.Events.Job;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.JobContinuationCapability;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks
{
    public abstract class JobBase : IJob
    {
        protected JobBase(JobType jobType, [CanBeNull] IAccount account)
        {
            id = Guid.NewGuid();
            JobType = jobType;
            Account = account;
            state = JobState.Unprocessed;
            // This is a virtual call made from the base constructor, so an override runs before
            // the derived constructor body and must not rely on derived fields.
            jobContinuationCapability = GetJobContinuationCapability();
            IsAutomatic = false;
        }

        public Guid Id { get { return id; } }

        [CanBeNull]
        public virtual IAccount Account { get; set; }

        public virtual string Hint
        {
            get { return string.Empty; }
        }

        public JobState State
        {
            get { return state; }
            set
            {
                // Setting the same value again raises no JobChangedEvent, so subscribers hear only
                // real transitions.
                if (state != value)
                {
                    state = value;
                    OnChanged();
                }
            }
        }

        public Exception Exception { get; set; }
        public JobType JobType { get; private set; }

        public virtual JobCategory JobCategory
        {
            get { return JobCategory.NotSet; }
        }

        public bool IsAutomatic { get; set; }

        public abstract string Text();

        public virtual IJobContinuationCapability GetJobContinuationCapability()
        {
            return new DefaultJobContinuationCapability();
        }

        public virtual bool EqualsJob(IJob job)
        {
            // A job with a different runtime type, or a null job, is never a duplicate.
            if (job == null || GetType() != job.GetType())
                return false;
            // Two jobs of the same type are not duplicates only when one is still Unprocessed and
            // the other is Successful, Canceled or NotActual. This lets a new job be queued beside
            // a finished one. Two Unprocessed jobs, or a Skipped job and an Unprocessed one, count
            // as equal here.
            if (UnprocessedAndFinished(this, job) || UnprocessedAndFinished(job, this))
                return false;
            return true;
        }

        public IAccount GetAccount()
        {
            // The message includes Text(), which derived jobs may build from data loaded in Init.
            if (Account == null)
                throw new ApplicationException(string.Format("Заданию \"{0}\" не сопоставлен пользователь", Text()));
            return Account;
        }

        public virtual void OnFinished(IJobManager jobManager)
        {
        }

        public bool CanExecute()
        {
            return jobContinuationCapability.CanExecute(this);
        }

        public bool CanSkip()
        {
            return jobContinuationCapability.CanSkip(this);
        }

        public bool CanCancel()
        {
            return jobContinuationCapability.CanCancel(this);
        }

        public void Skip()
        {
            if (!CanSkip())
                throw new Exception(string.Format("Невозможно пропустить задание из состояния {0}. Задание: {1}", State, this));
            State = JobState.Skipped;
        }

        public bool IsFinished()
        {
            // Skipped is left out, so a skipped job does not count as finished, including in the
            // duplicate test of EqualsJob.
            return State == JobState.Successful || State == JobState.Canceled || State == JobState.NotActual;
        }

        public virtual void Cancel()
        {
            if (!CanCancel())
                throw new Exception(string.Format("Невозможно отменить задание из состояния {0}. Задание: {1}", State, this));
            State = JobState.Canceled;
        }

        public virtual void ProcessException(Exception exception)
        {
            // Only exceptions that carry a ProcessErrorWithTransaction callback get any handling.
            // The callback runs inside a fresh session container, which is disposed as soon as the
            // callback returns.
            if (exception is IProcessErrorAfterJobException processErrorEx && processErrorEx.ProcessErrorWithTransaction != null)
            {
                using (ISessionContainer sessionContainer = KEContainer.Instance.Get<ISessionContainerFactory>().GetSessionCommitedContainer(true))
                {
                    processErrorEx.ProcessErrorWithTransaction(sessionContainer);
                }
            }
        }

        public void OnChanged()
        {
            // The container is resolved on every state change, so changing State requires a
            // notification bus to be registered in KEContainer.
            KEContainer.Instance.Get<INotificationBus>().Notify(new JobChangedEvent(this));
        }

        public abstract void Init(IDCManager dcManager);

        public abstract bool IsActual(IDCManager dcManager, IJobQueueEditor jobQueueEditor);

        public abstract IEnumerable<Type> GetTaskTypes();

        public abstract bool IsMainTask(ITask task);

        public abstract ISubject[] GetSubjects(IDCManager dcManager);

        public virtual void SubmitJobCompletionMetrics()
        {
        }

        private static bool UnprocessedAndFinished(IJob j1, IJob j2)
        {
            // True when j1 has not run yet and j2 has already finished, which is the only case
            // EqualsJob treats as different.
            return j1.State == JobState.Unprocessed && j2.IsFinished();
        }

        private readonly Guid id;
        private JobState state;
        private readonly IJobContinuationCapability jobContinuationCapability;
    }
}
