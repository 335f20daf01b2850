using TelnoVik.GARLENOR.LandaNex.Tools.EnumDescription;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport
{
    /// <summary>
    /// Статусы обращения
    /// </summary>
    /// <remarks>
    /// Все статусы до Received соотносятся с соответствующими
    /// статусами других систем, которые организуют документооборот.
    /// Здесь это: СФР и ПФР, всё что после - специфика данной системы,
    /// которая связана с взаимодействием с инспекциями ПФР.
    /// По возможности держим стабильными первые три, для этого
    /// оставляем "дырки" между числами.
    /// </remarks>
    public enum PFRReportDCStatus
    {
        /// <summary>
        /// Сведения СФР. Только создана. Сведения СФР из Ревизора не проведены.
        /// </summary>
        [EnumDescription("Сведения ПФР.")]
        New = 0,
        /// <summary>
        /// Сведения СФР проведены в Ревизоре.
        /// </summary>
        [EnumDescription("Сведения ПФР отправлены в орган ПФР.")]
        Send = 1,
        /// <summary>
        /// Сведения СФР не проведены в Ревизоре. Ошибка отправки.
        /// </summary>
        [EnumDescription("Сведения ПФР. Ошибка отправки.")]
        SendError = 2,
        /// <summary>
        /// В базе Пользователя появилось Подтверждение о получении от СФР
        /// </summary>
        [EnumDescription("Сведения ПФР получены органом ПФР.")]
        Received = 3,
        /// <summary>
        /// Уведомление об успешном приеме
        /// </summary>
        [EnumDescription("Сведения ПФР. Получен положительный протокол.")]
        ProtocolPositive = 6,
        /// <summary>
        /// Уведомление об отказе
        /// </summary>
        [EnumDescription("Сведения ПФР. Получен отрицательный протокол.")]
        ProtocolNotPositive = 7,

        #region BPI COMPATIBILITY-HACK

        /// <summary>
        /// Legacy: проверка сведений СФР в процессе (на сервере)
        ///  ПРИМЕЧАНИЕ: статус не используется для МФР (по крайней мере тестами этого не покрыто).
        /// </summary>
        [EnumDescription("Сведения ПФР проверяются на сервере.")]
        CheckProcessing = 8,
        /// <summary>
        /// Legacy: проверка сведений СФР окончена, присутствуют ошибки
        /// </summary>
        [EnumDescription("Сведения ПФР проверены. Обнаружены ошибки")]
        CheckedErrors = 9,
        /// <summary>
        /// Legacy: проверка сведений СФР окончена, присутствуют предупреждения
        /// </summary>
        [EnumDescription("Сведения ПФР проверены. Обнаружены предупреждения")]
        CheckedWarnings = 10,
        /// <summary>
        /// Legacy: проверка сведений СФР окончена, ошибок не обнаружено
        /// </summary>
        [EnumDescription("Сведения ПФР проверены. Ошибок не найдено")]
        CheckedOK = 11,

        #endregion
    }
}
