using System.Runtime.InteropServices;

namespace TelnoVik.GARLENOR.LandaNex.Integration.Services
{
    /// <summary>
    /// Сервис для управления ДП.
    /// </summary>
    [ComVisible(false)]
    public interface IDCManageService : IService
    {
        /// <summary>
        /// Переместить ДП в архив.
        /// </summary>
        /// <param name="id">Идентификатор</param>
        void MoveToArchive([NotNull] string id);

        /// <summary>
        /// Вывести ДП из архива.
        /// </summary>
        /// <param name="id">Идентификатор</param>
        void MoveFromArchive([NotNull] string id);

        /// <summary>
        /// Удалить ДП из архива.
        /// </summary>
        /// <param name="id">Идентификатор</param>
        void Remove([NotNull] string id);

        /// <summary>
        /// Проверить можно ли удалить ДП
        /// </summary>
        /// <param name="id">Идентификатор</param>
        bool CanRemove([NotNull] string id);
    }
}
