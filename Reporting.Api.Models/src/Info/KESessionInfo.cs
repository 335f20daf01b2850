using System;

namespace Reporting.Api.Models.Info
{
    /// <summary>
    /// Информация о сессии пользователя абон-центра
    /// </summary>
    public class KESessionInfo
    {
        /// <summary>
        /// Идентификатор абонента
        /// </summary>
        public Guid AbonId { get; set; }

        /// <summary>
        /// Идентификатор организации
        /// </summary>
        public Guid OrgId { get; set; }

        /// <summary>
        /// Идентификатор пользователя
        /// </summary>
        public Guid UserId { get; set; }
    }
}
