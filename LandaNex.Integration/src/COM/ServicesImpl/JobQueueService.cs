/*
 * COM wrapper for the job queue. It relays the integration queue's progress events to COM
 * subscribers and runs the queue with an optional decision callback. The constructor subscribes to
 * the source events once and re-raises each one with the job converted to a JobDescriptor. Execute
 * builds a JobDecisionMaker only when a JobExecutionDecision handler is attached; that adapter
 * converts the failed job and the exception before asking the COM handler. Counters, the active
 * job and results are read from the source service on each call.
 */
using System.Linq;
using TelnoVik.GARLENOR.LandaNex.Integration.COM.DescriptorsImpl;
using TelnoVik.GARLENOR.LandaNex.Integration.COM.Services;
using TelnoVik.GARLENOR.LandaNex.Integration.Descriptors;
using JobDecisionMakerDelegate = TelnoVik.GARLENOR.LandaNex.Integration.COM.ServicesImpl.JobExecutionDecisionDelegate;

namespace TelnoVik.GARLENOR.LandaNex.Integration.COM.ServicesImpl
{
    /// <summary>
    /// Для работы с COM мы не можем использовать события из коробки, так как 
    /// в ВБ их можно прицепить только при позиднем связывании. При позднем связывании мы теряем проверку типов и все свои 
    /// навороты просто не заработают. Поэтому мы используем событие интерфейса <see cref="IJobExecutionNotificator"/>
    /// и подргружаем реализацию в третьем параметре атрибута события
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(true)]
    [System.Runtime.InteropServices.Guid("838C069D-D6B3-4ccc-B155-91D302D132DE")]
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.ComSourceInterfaces(typeof(IJobExecutionNotificator))]
    public class JobQueueService : IJobQueueService
    {
        private readonly Integration.Services.IJobQueueService sourceService;

        /// <summary>
        /// These three events start with an empty handler, so the constructor's relays can raise
        /// them without a null check even when no COM client has subscribed.
        /// </summary>
        public event BeforeJobExecutionDelegate BeforeJobExecution = delegate { };
        public event AfterJobExecutionDelegate AfterJobExecution = delegate { };
        public event ExecutionCompletedDelegate ExecutionCompleted = delegate { };
        /// <summary>
        /// This event has no default handler. Execute checks it for null to decide whether to pass
        /// a decision maker at all.
        /// </summary>
        public event JobExecutionDecisionDelegate JobExecutionDecision;

        private JobQueueService([JetBrains.Annotations.NotNull]Integration.Services.IJobQueueService sourceService)
        {
            this.sourceService = sourceService;
            // The source service keeps these handlers, which reference this wrapper, and the
            // wrapper never removes them. The index and the total are forwarded unchanged.
            sourceService.BeforeJobExecution += (currentJob, currentJobIndex, totalJobsCount) =>
                {
                    BeforeJobExecution(JobDescriptor.Create(currentJob), currentJobIndex, totalJobsCount);
                };
            sourceService.AfterJobExecution += (currentJob, currentJobIndex, totalJobsCount, error) =>
                {
                    // The error is forwarded as is. Only the decision path wraps exceptions
                    // through IntergrationExceptionFactory.
                    AfterJobExecution(JobDescriptor.Create(currentJob), currentJobIndex, totalJobsCount, error);
                };
            sourceService.ExecutionCompleted += () =>
                {
                    ExecutionCompleted();
                };
        }

        public void Execute()
        {
            // The handler delegate is captured here. A handler attached after Execute starts is
            // not seen by this run, and with no handler null is passed.
            var decisionMaker = JobExecutionDecision != null ? new JobDecisionMaker(JobExecutionDecision) : null;
            sourceService.Execute(decisionMaker);
        }

        public void WaitForCompletion()
        {
            sourceService.WaitForCompletion();
        }

        public Collections.ICollectionWrapper WaitForResults()
        {
            // Every result job is converted and copied with ToList before it is wrapped for COM.
            return new Collections.CollectionWrapper(sourceService.WaitForResults().Select(jd => JobDescriptor.Create(jd)).ToList());
        }

        public void CancelExecute()
        {
            sourceService.CancelExecute();
        }

        public int ActiveJobIndex { get { return sourceService.ActiveJobIndex; } }

        public int JobsCount { get { return sourceService.JobsCount; } }

        public Descriptors.IJobDescriptor GetActiveJob()
        {
            var activeJob = sourceService.GetActiveJob();
            return JobDescriptor.Create(activeJob);
        }

        public bool IsEmpty { get { return sourceService.IsEmpty; } }

        public string ServiceName { get { return sourceService.ServiceName; } }

        /// <summary>
        /// Unlike the other factories, this one returns the concrete class. The cast throws
        /// InvalidCastException when the service is of the wrong type.
        /// </summary>
        internal static JobQueueService Create([JetBrains.Annotations.NotNull] Integration.Services.IService sourceService)
        {
            return new JobQueueService((Integration.Services.IJobQueueService)sourceService);
        }

        /// <summary>
        /// Adapts the COM JobExecutionDecision delegate to the integration IJobDecisionMaker
        /// interface.
        /// </summary>
        private class JobDecisionMaker : Integration.Services.IJobDecisionMaker
        {
            [JetBrains.Annotations.NotNull]
            private readonly JobDecisionMakerDelegate jobDecisionMaker;

            public JobDecisionMaker([JetBrains.Annotations.NotNull] JobDecisionMakerDelegate jobDecisionMaker)
            {
                this.jobDecisionMaker = jobDecisionMaker;
            }

            public string MakeDecision(IJobDescriptor failedJob, System.Exception error)
            {
                // If several handlers are attached, the multicast delegate returns the string from
                // the last one only.
                return jobDecisionMaker(JobDescriptor.Create(failedJob),
                                        IntergrationExceptionFactory.CreateJobQueueException(error));
            }
        }
    }
}
