using System.Collections.Generic;
using System.Runtime.InteropServices;
using LandaNex.Common.Tools;
using TelnoVik.GARLENOR.LandaNex.Integration.Descriptors;

namespace TelnoVik.GARLENOR.LandaNex.Integration.Services
{
    /// <summary>
    /// Сервис для управления DC с дефектами.
    /// </summary>
    [ComVisible(false)]
    public interface IBadDCService : IService
    {
        /// <summary>
        /// Вернуть все dc с дефектами.
        /// </summary>
        [NotNull]
        ICollection<IBadDCInfoDescriptor> GetAllBadDCInfos();

        /// <summary>
        /// Удалить информаци об ошибках в ДП и все плохие пакеты этого ДП
        /// Не следует вызывать, если ДП есть в JobQueue!!! 
        /// </summary>
        /// <param name="id">Идентификатор</param>
        void RemoveBadDCInfo([NotNull] string id);

        /// <summary>
        /// Создать задачи для повторного запроса дефектов.
        /// </summary>
        /// <param name="id">Идентификатор DC с дефектами</param>
        /// <param name="metricsEventId">id события, которое породило действие. Нужно для вычисления статистики запроса квитанций</param>
        [NotNull]
        ICollection<IJobDescriptor> CreateRequestBadDocumentsJobs([NotNull] string id, System.Guid metricsEventId);
    }
}
