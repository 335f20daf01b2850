using System;

namespace Reporting.Api.Models.ClientModels.Transport.Errors
{
    /// <summary>
    /// Ответ на регистрацию ошибки
    /// </summary>
    public class SendErrorResponse
    {
        /// <summary>
        /// Информация о приложении отвечающем
        /// Если id приложения равен Guid.Empty, то время не определено
        /// </summary>
        public Info.AppInfo ResponseAppInfo { get; set; }

        /// <summary>
        /// Текущее время сервера сбора статистики для указанного приложения
        /// </summary>
        public DateTime ErrorDatetimeUtc { get; set; }
    }
}
