/*
 * Decides what the job queue does after a job fails: stop, retry or skip. Without an external
 * IJobDecisionMaker, the choice comes from the job itself. With one, the failed job becomes a
 * descriptor, the external maker returns a decision name, and that name is parsed into
 * JobProcessDecision. Any exception on that path is logged and replaced by a skip-or-stop choice
 * based on CanSkip.
 */
using TelnoVik.GARLENOR.LandaNex.Core;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks;
using TelnoVik.GARLENOR.LandaNex.Integration.DescriptorsImpl;
using TelnoVik.GARLENOR.LandaNex.Integration.Services;
using IJobDecisionMaker = TelnoVik.GARLENOR.LandaNex.Integration.Services.IJobDecisionMaker;
using TelnoVik.GARLENOR.LandaNex.Integration.Tool;
using log4net;
using JetBrains.Annotations;
using System;
using System.Runtime.InteropServices;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Integration.ServicesImpl
{
    /// <summary>
    ///     Инфраструктурный интерфейс службы интеграции, который содержит команды необходимые для
    ///     принятия решения о дальнейшем исполнении очереди заданий
    /// </summary>
    [ComVisible(false)]
    public class JobDecisionMaker : JobDecisionMakerBase
    {
        public JobDecisionMaker([CanBeNull] IJobDecisionMaker jobDecisionMaker, [NotNull] IDCCommonCore core)
        {
            this.jobDecisionMaker = jobDecisionMaker;
            this.core = core;
        }

        protected override JobProcessDecision MakeDecisionImpl(IJob failedJob, Exception error)
        {
            return IntergationInvoker.Invoke(() =>
                {
                    // This is the local rule. Batch jobs are retried while CanExecute holds and
                    // stopped otherwise, and any other job is skipped if CanSkip allows it and
                    // stopped if not. For example, a batch job whose CanExecute is false yields
                    // Stop without CanSkip ever being checked.
                    if(jobDecisionMaker == null)
                    {
                        var job = failedJob as BatchJobBase;
                        
                        if(job != null)
                        {
                            if(!job.CanExecute())
                                return JobProcessDecision.Stop;
                            
                            return JobProcessDecision.Retry;
                        }
                        
                        if(!failedJob.CanSkip())
                            return JobProcessDecision.Stop;
                        
                        return JobProcessDecision.Skip;
                    }

                    try
                    {
                        var descriptor = JobDescriptor.Create(failedJob, failedJob.FindDCDescriptor(core));
                        var decision = jobDecisionMaker.MakeDecision(descriptor, error);
                        // The returned string should name a JobProcessDecision member such as
                        // "Retry"; any exception from building the descriptor, from the external
                        // call or from this parse goes to the catch below.
                        return decision.ParseEnum<JobProcessDecision>();
                    }
                    catch(Exception exc)
                    {
                        log.Error("Ошибка при принятии решения по заданию в котором произошла ошибка.", exc);
                    }
                    // Reached only after an exception on the external path; unlike the local rule,
                    // it never returns Retry, even for batch jobs.
                    return failedJob.CanSkip() ? JobProcessDecision.Skip : JobProcessDecision.Stop;
                });
        }

        private static readonly ILog log = LogManager.GetLogger("");
        [CanBeNull] private readonly IJobDecisionMaker jobDecisionMaker;
        [NotNull] private readonly IDCCommonCore core;
    }
}
