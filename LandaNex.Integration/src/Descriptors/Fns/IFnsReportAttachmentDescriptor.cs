using System.Runtime.InteropServices;

namespace TelnoVik.GARLENOR.LandaNex.Integration.Descriptors.Fns
{
    /// <summary>
    /// Описывает приложение к отчету в ФНС.
    /// </summary>
    [ComVisible(false)]
    public interface IFnsReportAttachmentDescriptor : IDocumentDescriptor
    {
        /// <summary>
        /// Возвращает имя файла.
        /// </summary>
        string FileName
        {
            // FileName is never null.
            [NotNull]
            get;
        }

        /// <summary>
        /// Возвращает тип приложения.
        /// </summary>
        string AttachmentType
        {
            // AttachmentType is never null.
            [NotNull]
            get;
        }
    }
}
