namespace Reporting.Api.Models.Reports
{
    /// <summary>
    /// Интерфейс для отчета о событии
    /// </summary>
    public interface IEventReport : IReport
    {
        /// <summary>
        ///     Информация о событии
        /// </summary>
        Info.EventInfo EventInfo { get; }
    }
}
