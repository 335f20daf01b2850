using System.Collections.Generic;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NH;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.RequestLog;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks
{
    /// <summary>
    /// Builds descriptors for containers from package groups, working out each type.
    /// </summary>
    public interface IDCDescriptorFactory<T>
        where T : DCDescriptor
    {
        /// <summary>
        /// Создает описатель документов по их Id, вычисляя их тип
        /// </summary>
        /// <param name="packageInfoDcGroups">список пакетов</param>
        /// <returns>список найденных описателей документов</returns>
        [NotNull]
        List<T> Create(
            [NotNull] INHibernateService hibernateService,
            [NotNull] IList<PackageInfoDCGroup> packageInfoDcGroups);
    }
}
