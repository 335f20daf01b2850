using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using LandaNex.Common.Tools;
using TelnoVik.GARLENOR.LandaNex.Integration.Descriptors;

namespace TelnoVik.GARLENOR.LandaNex.Integration.Services
{
    /// <summary>
    /// Делегат, вызываемый перед выполнением задания.
    /// </summary>
    /// <param name="currentJob">Задание</param>
    /// <param name="currentJobIndex">Порядковый номер задания</param>
    /// <param name="totalJobCount">Общее количество заданий</param>
    [ComVisible(false)]
    public delegate void BeforeJobExecutionDelegate(
        [NotNull] IJobDescriptor currentJob,
        int currentJobIndex,
        int totalJobCount);

    /// <summary>
    /// Делегат, вызываемый после выполнения задания.
    /// </summary>
    /// <param name="currentJob">Задание</param>
    /// <param name="currentJobIndex">Порядковый номер задания</param>
    /// <param name="totalJobCount">Общее количество заданий</param>
    /// <param name="exception">Исключение, закончившее выполнение задания (или null)</param>
    [ComVisible(false)]
    public delegate void AfterJobExecutionDelegate(
        [NotNull] IJobDescriptor currentJob,
        int currentJobIndex,
        int totalJobCount,
        [CanBeNull] Exception exception);

    /// <summary>
    /// Делегат, вызываемый после выполнения заданий.
    /// </summary>
    [ComVisible(false)]
    public delegate void ExecutionCompletedDelegate();

    /// <summary>
    /// Обеспечивает выполнение заданий из очереди.
    /// </summary>
    /// <remarks>
    /// Одновременно для одного экземпляра сервиса может выполняться только одна команда
    /// над очередью (вызов методов Execute, CancelExecute).
    /// При попытке вызвать эти методы до окончания выполнения предыдущего вызова,
    /// выбросится исключение InvalidOperationException.
    /// Для возможности вызывать их одновременно, следует создавать несколько экземпляров сервиса.
    /// Диаметрально противоположные команды (такие как запуск и отмена выполнения) могут
    /// вызываться для одного экземпляра хоть одновременно.
    /// </remarks>
    [ComVisible(false)]
    public interface IJobQueueService : IService
    {
        /// <summary>
        /// Событие, вызываемое перед выполнением задания.
        /// </summary>
        event BeforeJobExecutionDelegate BeforeJobExecution;

        /// <summary>
        /// Событие, вызываемое после выполнения задания.
        /// </summary>
        event AfterJobExecutionDelegate AfterJobExecution;

        /// <summary>
        /// Событие, вызываемое после завершения выполнения всех заданий.
        /// </summary>
        event ExecutionCompletedDelegate ExecutionCompleted;

        /// <summary>
        /// Начинает выполнение заданий в очереди.
        /// </summary>
        /// <param name="jobDecisionMaker">Объект, который будет использоваться для принятия решения, если вдруг во время выполнения возникнет ошибка</param>
        void Execute([CanBeNull]IJobDecisionMaker jobDecisionMaker);

        /// <summary>
        /// Отменяет выполнение заданий.
        /// </summary>
        /// <remarks>
        /// Метод возвращает управление мгновенно. Чтобы узнать, когда действительно завершится выполнение заданий,
        /// следует использовать метод WaitForCompletion().
        /// </remarks>
        void CancelExecute();

        /// <summary>
        /// Возвращает текущее выполняемое задание.
        /// </summary>
        /// <returns>Текущее выполняемое задание или null, если нет задания.</returns>
        [CanBeNull]
        IJobDescriptor GetActiveJob();

        /// <summary>
        /// Ожидает завершения выполнения заданий.
        /// </summary>
        [Obsolete("Will be deleted soon. Use WaitForResults")]
        void WaitForCompletion();

        /// <summary>
        /// Выдает результаты выполнения заданий
        /// </summary>
        [NotNull]
        ICollection<IJobDescriptor> WaitForResults(); 
        

        /// <summary>
        /// Возвращает индекс активного задания.
        /// </summary>
        /// <remarks>
        /// Задания последовательно проиндексированны с 1.
        /// </remarks>
        int ActiveJobIndex { get; }

        /// <summary>
        /// Возвращает общее количество заданий.
        /// </summary>
        int JobsCount { get; }

        /// <summary>
        /// Возвращает true, если список заданий пуст.
        /// </summary>
        bool IsEmpty { get; }
    }
}
