using System.Runtime.InteropServices;

namespace TelnoVik.GARLENOR.LandaNex.Integration.Services
{
    /// <summary>
    /// Сервис для сохранения содержимого документа в файл
    /// </summary>
    [ComVisible(false)]
    public interface IDocumentContentService : IService
    {
        /// <summary>
        /// Both id and path are required to be non-null.
        /// </summary>
        void SaveContentToFile([NotNull] string id, [NotNull] string path);
    }
}
