using TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport
{
    /// <summary>
    /// Exchange for one pension-fund report made of one or more bunches.
    /// </summary>
    public interface IPFRReportDC : IPfrDC
    {
        /// <summary>
        /// Получаем пачки отчета, если есть в составе и прочитаны сервером
        /// </summary>
        [NotNull]
        IPFRBunchDocument[] GetReports();

        /// <summary>
        /// Summary form type across the report's bunches.
        /// </summary>
        string FormType { get; }

        string CorrectionType { get; }

        /// <summary>
        /// Settable so the exchange can advance the status as replies arrive.
        /// </summary>
        PFRReportDCStatus StatusEnum { get; set; }

        [CanBeNull]
        LandaNexDatePeriod ReportingPeriod { get; }
    }
}
