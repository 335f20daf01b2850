using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;
using TelnoVik.GARLENOR.LandaNex.Tools.EnumDescription;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.SfrReport
{
    /// <summary>
    /// Представляет собой сервисный объект проекта "Обращение", в котором хранится информация о загрузке,
    /// проверке и отправке в СФР пакета СЗВ-М, а именно статус и имя файла пакета
    /// </summary>
    public interface ISfrReportDC : IDCWithMainDocument, ISfrSubjectsProvider
    {
        /// <summary>
        /// Settable so the exchange can advance the status as replies arrive.
        /// </summary>
        SfrReportDCStatus Status { get; set; }

        ISfrReportDocument GetReport();
    }

    /// <summary>
    /// Values are spaced by 10 so new statuses can be put between existing ones without
    /// renumbering.
    /// </summary>
    public enum SfrReportDCStatus
    {
        /// <summary>
        /// Пакет СФР
        /// </summary>
        [EnumDescription("Отчет СФР.")]
        New = 0,

        #region Статусы обмена

        /// <summary>
        /// Пакет СФР проверяется на сервере БУАКС
        /// </summary>
        [EnumDescription("Отчет СФР проверяется на сервере.")]
        CheckProcessing = 10,

        /// <summary>
        /// Пакет СФР проверен: есть ошибки содержания
        /// </summary>
        [EnumDescription("Отчет СФР проверен. Обнаружены ошибки")]
        CheckedErrors = 20,

        /// <summary>
        /// Пакет СФР проверен: есть предупреждения
        /// </summary>
        [EnumDescription("Отчет СФР проверен. Обнаружены предупреждения")]
        CheckedWarnings = 30,

        /// <summary>
        /// Пакет СФР проверен: ошибок нет
        /// </summary>
        [EnumDescription("Отчет СФР проверен. Ошибок не найдено")]
        CheckedOK = 40,

        /// <summary>
        /// Пакет СФР отправлен больше 10 минут назад. Клиент отправил пакет, но не получил от СФР
        /// Подтверждение о получении или Уведомление об отказе на его отправку
        /// </summary>
        [EnumDescription("Отчет СФР отправлен в орган СФР.")]
        Send = 50,

        /// <summary>
        /// Пакет СФР не отправлен. Список причин неотправки см. в ОБУЧЕНИЕ, затем в FAQ
        /// </summary>
        [EnumDescription("Отчет СФР. Ошибка отправки.")]
        SendError = 60,

        /// <summary>
        /// В базе клиента появилось Подтверждение о получении от СФР
        /// </summary>
        [EnumDescription("Отчет СФР получен органом СФР.")]
        Received = 70,

        /// <summary>
        /// Уведомление об успешном приеме
        /// </summary>
        [EnumDescription("Отчет СФР. Получен положительный протокол.")]
        ProtocolPositive = 80,

        /// <summary>
        /// Уведомление об отказе
        /// </summary>
        [EnumDescription("Отчет СФР. Получен отрицательный протокол.")]
        ProtocolNotPositive = 90,
        #endregion
    }
}
