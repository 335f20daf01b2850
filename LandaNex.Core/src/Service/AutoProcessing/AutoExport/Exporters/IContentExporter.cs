using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Tools.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.AutoProcessing.AutoExport.Exporters
{
    /// <summary>
    ///     Экспортер, записывающий значения свойств документов из колонок в заданный файл
    /// </summary>
    public interface IContentExporter
    {
        /// <summary>
        ///     Выполняет экспорт значений в файл <paramref name="filename" />
        /// </summary>
        /// <param name="certificateContents">Контенты сертификатов для проверки подписи</param>
        void Export([NotNull] string filename, [NotNull] IDataWithSize content, [NotNull] IDataWithSize[] certificateContents);

        /// <summary>
        /// Sanitizer applied to property values before they are written to the export file.
        /// </summary>
        ITextSanitizer PropertyValueSanitizer { get; }
    }
}
