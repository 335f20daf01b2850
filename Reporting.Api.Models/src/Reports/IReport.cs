using System;

namespace Reporting.Api.Models.Reports
{
    /// <summary>
    /// Интерфейс для любого отчета
    /// </summary>
    public interface IReport
    {
        ReportTypes ReportType { get; }

        /// <summary>
        /// Локальное время отправки в UTC.
        /// </summary>
        DateTime LocalTime { get; }
    }
}
