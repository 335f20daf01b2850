using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.CheckPfrDC
{
    /// <summary>
    ///     Предоставляет метод создания текста ошибки
    /// </summary>
    public interface ICheckProtocolErrorTextCreator
    {
        /// <summary>
        ///     Создает текст ошибки. Если протокол не содержит ошибок - возвращает null.
        /// </summary>
        [CanBeNull]
        string CreateErrorText([NotNull] IPFRReportDC dc, [NotNull] CheckProtocolCollection protocolCollection);
    }
}
