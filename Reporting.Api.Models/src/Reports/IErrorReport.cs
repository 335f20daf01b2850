using Reporting.Api.Models.Info;

namespace Reporting.Api.Models.Reports
{
    /// <summary>
    /// Интерфейс для отчета об ошибке
    /// </summary>
    public interface IErrorReport : IReport
    {
        /// <summary>
        /// Информация о сообщении и уровне лога
        /// </summary>
        LogEventInfo LogEventInfo { get; }

        /// <summary>
        /// Информация об исключении
        /// </summary>
        ExceptionInfo Exception { get; }

        /// <summary>
        /// Дополнительная информация
        /// </summary>
        string AdditionalInfo { get; }

        /// <summary>
        /// Mutable unlike the other members so senders can fill in a repeat count.
        /// </summary>
        int? TimesOccured { get; set; }
    }
}
