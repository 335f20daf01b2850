using System.Collections.Generic;
using TelnoVik.GARLENOR.LandaNex.Integration.Descriptors.Letter;

namespace TelnoVik.GARLENOR.LandaNex.Integration.Services.DCServices
{
    /// <summary>
    /// Интерфейс сервиса работы с письмами (ДК24)
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public interface ILetterDCService : IDCServiceBase, IService
    {
        /// <summary>
        /// Создает письмо в локальной базе 
        /// </summary>
        /// <param name="orgId">Ид организации</param>
        /// <param name="receiverId">Ид организации-получателя</param>
        /// <param name="parentId">Ид письма-родителя</param>
        /// <param name="topic">Тема письма</param>
        /// <param name="body">Текст письма</param>
        /// <param name="attachmentsFilenames">Список путей к документам вложений</param>
        [NotNull]
        ILetterDCDescriptor CreateDC([NotNull] string orgId, [NotNull] string receiverId, [CanBeNull] string parentId, [NotNull] string topic, [NotNull] string body,
                                     [NotNull] IEnumerable<string> attachmentsFilenames);

        /// <summary>
        /// Метод возвращает флаг: возможно ли создавать письмо с заданными ID организаций
        /// </summary>
        bool CanCreate([NotNull] string orgId, [NotNull] string receiverId);
    }
}
