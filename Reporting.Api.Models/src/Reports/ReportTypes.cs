namespace Reporting.Api.Models.Reports
{
    /// <summary>
    /// Типы отправляемых отчетов сервера статистики
    /// </summary>
    public enum ReportTypes
    {
        /// <summary>
        /// Numbered from 1, so a default 0 is no valid type.
        /// </summary>
        Error = 1,
        Event = 2,
        Statistic = 3
    }
}
