/*
 * Wraps an integration record of a failed DC for COM clients, copying its Id and DCId and turning
 * each bad package entry into a BadPackageInfoDescriptor. Construction goes only through Create,
 * which passes the private constructor to COMDescriptorsFactory.CreateSafely.
 */
using System.Linq;
using System.Runtime.InteropServices;
using TelnoVik.GARLENOR.LandaNex.Integration.COM.Collections;
using TelnoVik.GARLENOR.LandaNex.Integration.COM.Descriptors;
using TelnoVik.GARLENOR.LandaNex.Integration.COM.Tools;

namespace TelnoVik.GARLENOR.LandaNex.Integration.COM.DescriptorsImpl
{
[ComVisible(true), ClassInterface(ClassInterfaceType.None), Guid("CA676A6A-A1C0-461e-A661-323EE0E61EF0")]
public class BadDCInfoDescriptor : IBadDCInfoDescriptor
{
    private BadDCInfoDescriptor([NotNull] Integration.Descriptors.IBadDCInfoDescriptor source)
    {
        Id = source.Id;
        DCId = source.DCId;
        // The package list is converted and materialized once here, and the same wrapper instance
        // is returned on every read of the property.
        BadPackageInfos = new CollectionWrapper(source.BadPackageInfos.Select(BadPackageInfoDescriptor.Create).ToList());
    }

    [NotNull]
    public string Id { get; private set; }

    [NotNull]
    public string DCId { get; private set; }

    [NotNull]
    public ICollectionWrapper BadPackageInfos { get; private set; }

    internal static IBadDCInfoDescriptor Create([CanBeNull] Integration.Descriptors.IBadDCInfoDescriptor source)
    {
        return COMDescriptorsFactory.CreateSafely(source, (sourceCur) => new BadDCInfoDescriptor(sourceCur));
    }
}
}
