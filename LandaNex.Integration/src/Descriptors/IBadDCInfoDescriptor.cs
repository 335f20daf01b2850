using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace TelnoVik.GARLENOR.LandaNex.Integration.Descriptors
{
    /// <summary>
    /// Описывает информацию о дефекте ДП.
    /// </summary>
    [ComVisible(false)]
    public interface IBadDCInfoDescriptor : IIdentifiedEntity
    {
        /// <summary>
        /// Возвращает идентификатор ДП.
        /// </summary>
        string DCId
        {
            [NotNull]
            get;
        }

        /// <summary>
        /// One entry per failed package of this package. The collection itself is never null.
        /// </summary>
        ICollection<IBadPackageInfoDescriptor> BadPackageInfos
        {
            [NotNull]
            get;
        }
    }
}
