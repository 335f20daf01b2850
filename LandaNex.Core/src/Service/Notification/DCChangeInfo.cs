using System;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Notification
{
    /// <summary>
    /// Информация о том, какие поля объекта DC изменились при событии.
    /// </summary>
    [Flags]
    public enum DCChangeInfo
    {
        /// <summary>
        /// Изменилась информация о прочтении.
        /// </summary>
        ReadUpdated = 1 << 0,
        /// <summary>
        /// Изменился список документов.
        /// </summary>
        Documents = 1 << 1,
        // Здесь можно будет добавлять другие типы, используя << !
        All = int.MaxValue
    }
}
