namespace Reporting.Api.Models.Info
{
    /// <summary>
    /// Модель для картрирования информации об окружении выполнения
    /// </summary>
    public class SystemInfo
    {
        /// <summary>
        /// Идентификатор машины, на которой выполняется приложение
        /// </summary>
        public string MachineId { get; set; }

        /// <summary>
        /// Имя операционной системы
        /// </summary>
        public string OSName { get; set; }

        /// <summary>
        /// Версия операционной системы
        /// </summary>
        public string OSVersion { get; set; }

        /// <summary>
        /// - <c>x32</c> - 32-разрядная;
        /// - <c>x64</c> - 64-разрядная .
        /// </summary>
        public string OSBitness { get; set; }

        /// <summary>
        /// Общий объем оперативной памяти, в мегабайтах
        /// </summary>
        public int? TotalMemoryMb { get; set; }
    }
}
