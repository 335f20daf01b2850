using System;

namespace Reporting.Api.Models.Info
{
    /// <summary>
    /// Модель для картрирования идентификатора сессии приложения
    /// </summary>
    public class SessionInfo
    {
        /// <summary>
        /// Every new instance gets a fresh random session id; deserialized values then overwrite
        /// it.
        /// </summary>
        public SessionInfo()
        {
            Session = Guid.NewGuid();
        }

        /// <summary>
        /// Идентификатор сессии
        /// </summary>
        public Guid Session { get; set; }
    }
}
