using TelnoVik.GARLENOR.LandaNex.Tools.EnumDescription;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data
{
  /// <summary>
  /// Статус проверки ЭД на Контуре (поле CheckStatus)
  /// Данное поле получается от КЭ-сервиса и меняется не клиентом, а сервером (с ошибкой или без). 
  /// Сначала всегда будет Nothing, и только когда сервер отдаст ответ, можно понять, проверен ли ЭД, целиком или с ошибкой.
  /// </summary>
  public enum CheckDCStatus
  {
    /// <summary>
    /// The empty description means no status text is shown until the server answers.
    /// </summary>
    [EnumDescription("")]
    Nothing,
    [EnumDescription("Без ошибок и предупреждений")]
    OK,
    [EnumDescription("Обнаружены предупреждения")]
    Warning,
    [EnumDescription("Обнаружены ошибки")]
    Error,
    /// <summary>
    /// Set when the protocol from the server could not be parsed.
    /// </summary>
    [EnumDescription("Неизвестный формат протокола")]
    Unknown,
  }
}
