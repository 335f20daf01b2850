/*
 * Adapts an event to IJobDecisionMaker. When JobExecutionDecision has handlers, they receive the
 * failed job and its error, wrapped by IntergrationExceptionFactory.CreateJobQueueException, and
 * their string is the decision. With no handlers, the job's CanSkip flag picks "Skip" or "Stop".
 */
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks;
using TelnoVik.GARLENOR.LandaNex.Integration.Descriptors;
using TelnoVik.GARLENOR.LandaNex.Integration.Services;
using IJobDecisionMaker = TelnoVik.GARLENOR.LandaNex.Integration.Services.IJobDecisionMaker;
using System;
using System.Runtime.InteropServices;

namespace TelnoVik.GARLENOR.LandaNex.Integration.ServicesImpl
{
    [ComVisible(false)]
    public class JobDecisionMakerWithSubscribers : IJobDecisionMaker
    {
        public string MakeDecision(IJobDescriptor failedJob, Exception error)
        {
            // With several handlers attached, the multicast call returns the string from the last
            // handler.
            return JobExecutionDecision != null
                       ? JobExecutionDecision(failedJob, IntergrationExceptionFactory.CreateJobQueueException(error))
                       : (failedJob.CanSkip ? JobProcessDecision.Skip : JobProcessDecision.Stop).ToString();
        }

        public event JobExecutionDecisionDelegate JobExecutionDecision;

        public delegate string JobExecutionDecisionDelegate([NotNull] IJobDescriptor currentJob, [NotNull] Exception exception);
    }
}
