using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks;
using TelnoVik.GARLENOR.LandaNex.Integration.DescriptorsImpl;
using TelnoVik.GARLENOR.LandaNex.Integration.Services;
using TelnoVik.GARLENOR.LandaNex.Integration.Tool;
using IJob = TelnoVik.GARLENOR.LandaNex.Core.Tasks.IJob;
using IJobDecisionMaker = TelnoVik.GARLENOR.LandaNex.Integration.Services.IJobDecisionMaker;
using IJobDescriptor = TelnoVik.GARLENOR.LandaNex.Integration.Descriptors.IJobDescriptor;
using IService = TelnoVik.GARLENOR.LandaNex.Integration.Services.IService;

namespace TelnoVik.GARLENOR.LandaNex.Integration.ServicesImpl
{
    /// <summary>
    /// Сервис для выполнения задач (сервис работы с очередью задач).
    /// </summary>
    [ComVisible(false)]
    public class JobQueueService : IJobQueueService, IService
    {
        public JobQueueService([NotNull] IDCCommonCore dcCommonCore, IJobBackgroundWorker jobBackgroundWorker)
        {
            this.dcCommonCore = dcCommonCore;
            this.jobBackgroundWorker = jobBackgroundWorker;
            // The queue manager is read once here; the worker must already have it when the
            // service is built.
            jobQueueManager = jobBackgroundWorker.JobQueueManager;

            // Worker events are wrapped by InvokeSafely, so a failing subscriber or descriptor
            // lookup does not reach the background worker.
            jobBackgroundWorker.WorkCompleted +=
                isCanceled => { IntergationInvoker.InvokeSafely(() => { ExecutionCompleted(); }); };
            jobBackgroundWorker.BeforeJobExecution +=
                (job, jobIndexCount, eventArgs) =>
                {
                    IntergationInvoker.InvokeSafely(() => {
                        // The descriptor is rebuilt for each event, so report data read by
                        // subscribers is current at that moment.
                        var descriptor = JobDescriptor.Create(job, job.FindDCDescriptor(this.dcCommonCore));
                        this.BeforeJobExecution(descriptor, jobIndexCount.Index, jobIndexCount.Count);
                    });
                };
            jobBackgroundWorker.JobExecutionFailed +=
                (job, jobIndexCount, exception) =>
                {
                    IntergationInvoker.InvokeSafely(() => {
                        var descriptor = JobDescriptor.Create(job, job.FindDCDescriptor(this.dcCommonCore));
                        // A failed job raises AfterJobExecution with the wrapped exception; a
                        // completed one raises the same event with null, so subscribers tell the
                        // two apart by that argument.
                        this.AfterJobExecution(descriptor, jobIndexCount.Index, jobIndexCount.Count, IntergrationExceptionFactory.CreateJobQueueException(exception));
                    });
                };
            jobBackgroundWorker.JobExecutionCompleted +=
                (job, jobIndexCount, result) =>
                {
                    IntergationInvoker.InvokeSafely(() => { 
                        var descriptor = JobDescriptor.Create(job, job.FindDCDescriptor(this.dcCommonCore));
                        this.AfterJobExecution(descriptor, jobIndexCount.Index, jobIndexCount.Count, null);
                    });
                };
        }

        /// <summary>
        /// Запуск задач из очереди в рабочем потоке.
        /// </summary>
        /// <param name="jobDecisionMaker">Реализация интерфейса принятия решений по задачам.
        /// <para>Если значение параметра <see langword="null"/>, то каждая задача будет выполняться, вплоть до окончания всех задач в очереди или их отмены
        /// с помощью метода <see cref="CancelExecute"/>.</para>
        /// <para>Если переменная не равна <see langword="null"/>, то для каждой задачи будет вызываться соответствующий метод для выполнения или пропуска.</para>
        /// </param>
        public void Execute([CanBeNull]IJobDecisionMaker jobDecisionMaker)
        {
            // A null decision maker is still passed on wrapped, so the worker always gets a
            // non-null object.
            IntergationInvoker.Invoke(() => jobBackgroundWorker.Run(new JobDecisionMaker(jobDecisionMaker, dcCommonCore)));
        }

        /// <summary>
        /// Запуск задач, без использования рабочего потока.
        /// </summary>
        [Obsolete("Will be deleted soon. Use WaitForResults")]
        public void WaitForCompletion()
        {
            IntergationInvoker.Invoke(() => jobBackgroundWorker.WaitForCompletion());
        }

        /// <summary>
        /// Запуск задач, без использования рабочего потока. С помощью этого метода возможно получить описание выполненных задач (<see cref="IJobDescriptor"/>>).
        /// </summary>
        /// <returns>Коллекция информации о выполненых задачах.</returns>
        public ICollection<IJobDescriptor> WaitForResults()
        {
            return IntergationInvoker.Invoke(() =>
                                             {
                                                 // Blocks until the worker finishes; descriptors are
                                                 // built only after that, so their statuses are
                                                 // final.
                                                 jobBackgroundWorker.WaitForCompletion();
                                                 // Returns every job in the queue, not only those run
                                                 // by this call.
                                                 return (from j in jobQueueManager.Jobs
                                                         select JobDescriptor.Create(j, j.FindDCDescriptor(this.dcCommonCore))).ToArray();
                                             });
        }

        /// <summary>
        /// Отменить выполнение задач.
        /// </summary>
        public void CancelExecute()
        {
            IntergationInvoker.Invoke(() => jobBackgroundWorker.Cancel());
        }

        /// <summary>
        /// Событие, выполняется перед запуском задачи.
        /// </summary>
        public event BeforeJobExecutionDelegate BeforeJobExecution = (a, b, c) => { };

        /// <summary>
        /// Событие, выполняется после запуска задачи.
        /// </summary>
        public event AfterJobExecutionDelegate AfterJobExecution = (a, b, c, exception) => { };

        /// <summary>
        /// Событие, выполняется по окончанию выполнения задач.
        /// </summary>
        public event ExecutionCompletedDelegate ExecutionCompleted = () => { };


        /// <summary>
        /// Индекс текущей выполняющейся задачи.
        /// </summary>
        public int ActiveJobIndex
        {
            get { return IntergationInvoker.Invoke(() => jobQueueManager.ActiveJobIndex); }
        }

        /// <summary>
        /// Количество задач в очереди.
        /// </summary>
        public int JobsCount
        {
            get { return IntergationInvoker.Invoke(() => jobQueueManager.JobsCount); }
        }


        /// <summary>
        /// Возвращает описание текущей выполняющейся задачи. Возможные варианты: задача выполняется прямо сейчас (Status == Status.InProgress) - тогда метод
        /// вернет запущенную задачу или ПО ЗАВЕРШЕНИЮ РАБОТЫ БЭКГРАУНД ВОРКЕРА вернет последнюю выполненную задачу. Дополнительная особенность (см. выше):
        /// <para>если очередь задач пуста (нет задач для выполнения), возвращет <c>null</c>.</para>
        /// </summary>
        /// <returns>Описание текущей выполняющейся задачи.</returns>
        [CanBeNull]
        public IJobDescriptor GetActiveJob()
        {
            return IntergationInvoker.Invoke(() =>
                                             {
                                                 // After the worker stops this still holds the last
                                                 // job run, and it is null for an empty queue.
                                                 var job = jobQueueManager.ActiveJob;
                                                 if (job != null)
                                                     return JobDescriptor.Create(job, job.FindDCDescriptor(dcCommonCore));
                                                 return null;
                                             });
        }

        /// <summary>
        /// Задачи не ожидают выполнения (если очередь задач пуста).
        /// </summary>
        public bool IsEmpty
        {
            // True when no job is left unfinished, so a queue that still holds only finished jobs
            // counts as empty.
            get { return IntergationInvoker.Invoke(() => !jobQueueManager.HaveNotFinishedJobs); }
        }

        [NotNull]
        public string ServiceName
        {
            get { return "JobQueueService"; }
        }
        
        [NotNull]
        private readonly IDCCommonCore dcCommonCore;

        [NotNull]
        private readonly IJobBackgroundWorker jobBackgroundWorker;
        private readonly IJobQueueManager jobQueueManager;
    }
}
