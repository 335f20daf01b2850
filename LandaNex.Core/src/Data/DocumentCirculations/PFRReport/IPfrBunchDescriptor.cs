using TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport
{
    /// <summary>
    /// Содержит основную информацию о пачке, требуемой для валидации.
    /// </summary>
    public interface IPfrBunchDescriptor : IPfrBunchTypeDescriptor
    {
        /// <summary>
        /// Отчетный период пачки. Для ADV-6 не используется (null).
        /// </summary>
        [CanBeNull]
        LandaNexDatePeriod ReportingPeriod { get; }

        /// <summary>
        /// Номер пачки. Для многопачечных отчетов ADV-10 и ADV-11
        /// начинается с 8 и 9 соответственно.
        /// </summary>
        int BunchNumber { get; }

        /// <summary>
        /// Регистрационный № страхователя в системе ПФР. Для ADV-6 не определен (null)
        /// </summary>
        string PfrRegistrationNumber { get; }

        /// <summary>
        /// Основной формат
        /// </summary>
        [CanBeNull]
        int? FormVersion { get; }

        /// <summary> Оригинальное имя файла пакета </summary>
        string FormatFileName { get; }
    }
}
