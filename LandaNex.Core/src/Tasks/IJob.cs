using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NH;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.JobContinuationCapability;
using TelnoVik.GARLENOR.LandaNex.Tools.EnumDescription;

// ReSharper disable once CheckNamespace
namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks
{
    /// <summary>
    /// Unit of work in the job queue: lifecycle, state and user actions.
    /// </summary>
    public interface IJob
    {
        void Init(IDCManager dcManager);
        
        /// <summary>
        /// Lets the queue drop jobs that are no longer actual.
        /// </summary>
        bool IsActual(IDCManager dcManager, IJobQueueEditor jobQueueEditor);
        
        /// <summary>
        /// Used to compare queued jobs with each other; the argument may be null.
        /// </summary>
        bool EqualsJob([CanBeNull] IJob job);
        
        bool IsFinished();
        void OnFinished(IJobManager jobManager);
        
        /// <summary>
        /// These flags decide which user actions are offered for the job.
        /// </summary>
        bool CanExecute();
        bool CanCancel();
        bool CanSkip();

        void Skip();
        void Cancel();
        
        string Text();
        
        /// <summary>
        /// Never returns null, unlike the settable Account property below.
        /// </summary>
        [NotNull]
        IAccount GetAccount();

        /// <summary>
        /// Task types the job runs; one of them is reported as the main task.
        /// </summary>
        IEnumerable<Type> GetTaskTypes();
        
        bool IsMainTask(ITask task);
        
        /// <summary>
        /// Попытка обработать исключение выполнения задания при обеспечении целостности результатов его выполнения.
        /// </summary>
        /// <param name="exception"></param>
        /// <remarks>
        ///  Вызывается только при сильных ошибках, когда разбирательство с причинами невыполнения задания
        ///  и предложение пользователю решений следует выполнить после завершения контекста.
        ///  При вызове текущий контекст еще не был завершен, но следует считать его уже недоступным.
        ///  Таким образом, при этом вызове лишь в редких случаях следует использовать переданый контекст.
        ///  В реализации таких заданий используется пользовательская очередь событий, в которую добавляется обработчик.
        ///  Обработчик, в свою очередь, исполняется уже после штатного завершения контекста (например, шлюза), контролируемого менеджером потока.
        /// </remarks>
        void ProcessException(Exception exception);
        /// <summary>
        /// Notifies listeners that the job changed.
        /// </summary>
        void OnChanged();
        void SubmitJobCompletionMetrics();

        Guid Id { get; }
        [CanBeNull]
        IAccount Account { get; set; }
        string Hint { get; }
        [CanBeNull]
        Exception Exception { get; set; }
        /// <summary>
        /// State is settable, so the queue and executor move the job through its states.
        /// </summary>
        JobState State { get; set; }
        JobType JobType { get; }
        JobCategory JobCategory { get; }

        ISubject[] GetSubjects(IDCManager dcManager);
        IJobContinuationCapability GetJobContinuationCapability();
        bool IsAutomatic { get; set; }
    }

    /// <summary>
    /// User choice after a job fails; Skip retries at the next session.
    /// </summary>
    public enum JobProcessDecision
    {
        [EnumDescription("Повторная попытка выполнить задание")]
        Retry,
        [EnumDescription("Задание отменено")]
        Cancel,
        [EnumDescription("Задание пропущено, при следующем сеансе связи будет предпринята еще одна попытка его выполнить")]
        Skip,
        [EnumDescription("Выполнение заданий остановлено")]
        Stop
    }

    /// <summary>
    /// Obligatory jobs cannot be skipped, and one-session jobs are dropped after the run.
    /// </summary>
    public enum JobType
    {
        /// <summary>
        /// Обычное задание
        /// </summary>
        jtStandard,
        /// <summary>
        /// Обязательное задание - не может быть пропущено
        /// В случае, если данное задание не выполняется, необходимо осуществить откат до него
        /// </summary>
        jtObligatory,
        /// <summary>
        /// "Однодневное" задание, необходимо удалять после отработки программы
        /// </summary>
        jtOneSession
    }

    /// <summary>
    /// Lifecycle states of a job; NotActual marks jobs that became obsolete.
    /// </summary>
    public enum JobState
    {
        Unprocessed,
        Executing,
        Successful,
        Failed,
        Canceled,
        Skipped,
        NotActual
    }

    /// <summary>
    /// Groups jobs by what they do with containers.
    /// </summary>
    public enum JobCategory
    {
        NotSet,
        DCSending,
        DCLogRequesting,
        DCRequesting
    }
}
