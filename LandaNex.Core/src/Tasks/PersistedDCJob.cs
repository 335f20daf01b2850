/*
 * Base for jobs tied to one document circulation. Such a job is saved through a job persister when
 * created and removed from storage once finished. It keeps the circulation id and document id.
 * When the job was not built from a live circulation, the circulation and its account are loaded
 * lazily by id through an inner accessor. Equality requires the same concrete type and circulation
 * id on top of the base checks.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks
{
    using System;

    using global::LandaNex.Common.Tools.Attributes;
    using TelnoVik.GARLENOR.LandaNex.Core.Data;
    using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
    using TelnoVik.GARLENOR.LandaNex.Core.Service.NHibernateTools;
    using TelnoVik.GARLENOR.LandaNex.Core.Utility;
    using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;

    using JetBrains.Annotations;

    public abstract class PersistedDCJob : DCJob, IPersistedDCJob
    {
        public static readonly Field CreateTimeField = new Field(typeof(PersistedDCJob), "CreateTime");

        /// <summary>
        /// Builds a job with no circulation, an empty document id and the current local time. This
        /// constructor saves nothing.
        /// </summary>
        protected PersistedDCJob(JobType jobType)
            : base(jobType, null)
        {
            this.documentId = Guid.Empty;
            this.createTime = DateTime.Now;
        }

        /// <summary>Конструктор для persisted-задач, которые после окончания своей работы удаляются из очереди (персистятся)</summary>
        /// <param name="jobType">Тип задачи. Задачи типа jtStandard являются персистентыми.</param>
        /// <param name="dc">ДО-т, для которого было создано задание</param>
        protected PersistedDCJob(JobType jobType, [NotNull] IDC dc, Guid documentId, [CanBeNull] IJobManager jobManager = null)
            : this(jobType, dc, documentId, null, jobManager)
        {
        }

        /// <summary>Конструктор для persisted-задач, которые после окончания своей работы удаляются из очереди (персистятся)</summary>
        /// <param name="jobType">Тип задачи. Задачи типа jtStandard являются персистентыми.</param>
        /// <param name="dc">ДО-т, для которого было создано задание</param>
        protected PersistedDCJob(JobType jobType, [NotNull] IDC dc, Guid documentId, [CanBeNull] System.Collections.Generic.Dictionary<string, string> jobParams, [CanBeNull] IJobManager jobManager)
            : base(jobType, dc.Account)
        {
            this.documentId = documentId;
            dcId = dc.Id;
            createTime = DateTime.Now;
            // Seeding the accessor with the live circulation means DC and Account need no lookup
            // for this job.
            this.jobFieldsAccessor = new JobFieldsAccessorClass(dc);
            // The save runs inside the constructor after all fields here are set. Subclass
            // constructor bodies run only after this save.
            var jobPersister = KEContainer.Instance.Get<IJobPersisterHolder>().Persister;
            jobPersister.SaveJob(this, jobParams, jobManager);
        }

        /// <summary>
        /// Leaves every field at its default value. DC and Account are then resolved lazily from
        /// dcId on first use.
        /// </summary>
        [OnlyForNHibernate]
        private PersistedDCJob()
            : base(JobType.jtStandard, null)
        {
        }

        public override bool EqualsJob(IJob job)
        {
            // Comparing GetType makes jobs of different subclasses unequal even for the same
            // circulation; it also makes the cast safe.
            return job != null && job.GetType() == GetType() && base.EqualsJob(job) && DCId == ((PersistedDCJob)job).DCId;
        }

        public sealed override Guid DCId { get { return dcId; } }

        [CanBeNull]
        public IDC DC { get { return JobFieldsAccessor.DC; } }

        /// <summary>
        /// Falls back to the circulation's account when the base holds none, as happens with the
        /// constructors that pass null.
        /// </summary>
        public override IAccount Account { get { return base.Account ?? JobFieldsAccessor.Account; } }

        public Guid DocumentId
        {
            get { return documentId; }
        }

        public override void OnFinished(IJobManager jobManager)
        {
            // The flag ensures storage removal happens only once, even if OnFinished is called
            // again.
            if (!currentJobRemoved)
            {
                var jobPersister = KEContainer.Instance.Get<IJobPersisterHolder>().Persister;
                jobPersister.RemoveJob(this, jobManager);
                this.currentJobRemoved = true;
            }
        }

        /// <summary>
        /// Определяет, нужно ли еще выполнять задачу. Может быть переопределен в классах наследниках
        /// </summary>
        public override bool IsActual([NotNull] IDCManager dcManager, [NotNull] IJobQueueEditor jobQueueEditor)
        {
            // The job also counts as actual only while its circulation still exists in the
            // manager.
            return base.IsActual(dcManager, jobQueueEditor) && dcManager.Exists(DCId);
        }

        internal DateTime CreateTime { get { return createTime; } }

        private bool currentJobRemoved;
        private readonly DateTime createTime;
        private readonly Guid dcId;
        private readonly Guid documentId;

        [CanBeNull]
        private JobFieldsAccessorClass jobFieldsAccessor;

        private JobFieldsAccessorClass JobFieldsAccessor
        {
            // Created on first use from dcId when no accessor was set at construction.
            get { return this.jobFieldsAccessor = this.jobFieldsAccessor ?? new JobFieldsAccessorClass(this.dcId); }
        }

        /// <summary>
        /// Holds the circulation and its account. It is either given them directly or loads them by
        /// id once, on first access.
        /// </summary>
        [InstanceIsThreadSafe]
        private class JobFieldsAccessorClass
        {
            public JobFieldsAccessorClass(IDC dc)
                : this(dc.Id)
            {
                this.dc = dc;
                account = dc.Account;
            }

            public JobFieldsAccessorClass(Guid dcId)
            {
                this.dcId = dcId;
            }

            [CanBeNull]
            public IDC DC
            {
                get {
                    InitIfDCIsNull();
                    return dc;
                }
            }

            public IAccount Account
            {
                get {
                    InitIfDCIsNull();
                    return account;
                }
            }

            private void InitIfDCIsNull()
            {
                lock(locker)
                {
                    // The lookup runs at most once. If it finds nothing, initialized stops further
                    // attempts and DC and Account stay null. The lock makes concurrent first reads
                    // share a single lookup.
                    if(this.dc == null && !initialized)
                    {
                        this.dc = (new DCUtility()).FindDC(dcId);
                        this.account = this.dc == null ? null : this.dc.Account;
                        this.initialized = true;
                    }
                }
            }

            private readonly Guid dcId;
            private readonly object locker = new object();
            private IDC dc;
            private IAccount account;
            private bool initialized;
        }
    }
}
