/*
 * Declares a read-only COM record that ties its own Id to a DCId and carries the BadPackageInfos
 * collection. COM clients count and walk that collection through ICollectionWrapper.
 */
using System.Runtime.InteropServices;
using TelnoVik.GARLENOR.LandaNex.Integration.COM.Collections;
using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Integration.COM.Descriptors
{
    [Guid("1B8804AF-71C6-46c6-A419-10A35A4B5068")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [ComVisible(true)]
    public interface IBadDCInfoDescriptor
    {
        [NotNull]
        string Id { get; }

        [NotNull]
        string DCId { get; }

        [NotNull]
        ICollectionWrapper BadPackageInfos { get; }
    }
}
