namespace Reporting.Api.Models.Info.Event
{
    /// <summary>
    /// Путь события
    /// </summary>
    public class EventPath
    {
        /// <summary>
        /// Экран
        /// </summary>
        public string View { get; set; }

        /// <summary>
        /// Категория
        /// </summary>
        public string Category { get; set; }

        /// <summary>
        /// Действие
        /// </summary>
        public string Action { get; set; }

        /// <summary>
        /// Отметка
        /// </summary>
        public string Label { get; set; }
    }
}
