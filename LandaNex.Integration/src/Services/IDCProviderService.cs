using System.Collections.Generic;
using System.Runtime.InteropServices;
using LandaNex.Common.Tools;
using TelnoVik.GARLENOR.LandaNex.Integration.Descriptors;

namespace TelnoVik.GARLENOR.LandaNex.Integration.Services
{
    /// <summary>
    /// Провайдер данных.
    /// </summary>
    [ComVisible(false)]
    public interface IDCProviderService : IService
    {
        /// <summary>
        /// Вернуть количество деловых пакетов, находящихся в локальной БД.
        /// </summary>
        int GetAllDCsCount();

        /// <summary>
        /// Вернуть часть деловых пакетов, находящихся в локальной БД.
        /// </summary>
        /// <param name="start">Начиная с</param>
        /// <param name="count">Количество</param>
        [NotNull]
        ICollection<IDCDescriptor> GetDCs(int start, int count);

        /// <summary>
        /// Вернуть деловой пакет по его идентификатору. Если ДП нет в локальной БД, то возвращается null.
        /// </summary>
        /// <param name="id">Идентификатор</param>
        [CanBeNull]
        IDCDescriptor FindDCById([NotNull] string id);
    }
}
