/*
 * Flattens an integration record of a failed package into COM-friendly strings. Identifiers, type
 * and error text are copied as they are. The package and attempt timestamps become strings via
 * COMDateTimeRepresentation.ToCanonicalString, so COM clients receive both times in one shared
 * format. Create routes the private constructor through COMDescriptorsFactory.CreateSafely.
 */
using System;
using System.Runtime.InteropServices;
using TelnoVik.GARLENOR.LandaNex.Integration.COM.Descriptors;
using TelnoVik.GARLENOR.LandaNex.Integration.COM.Tools;

namespace TelnoVik.GARLENOR.LandaNex.Integration.COM.DescriptorsImpl
{
[ComVisible(true), ClassInterface(ClassInterfaceType.None), Guid("98BAEB25-C1C8-4422-949F-5354C705AC0D")]
public class BadPackageInfoDescriptor : IBadPackageInfoDescriptor
{
    private BadPackageInfoDescriptor([NotNull] Integration.Descriptors.IBadPackageInfoDescriptor source)
    {
        Id = source.Id;
        PackageType = source.PackageType;
        // Both times are converted at construction, so later reads return the same fixed strings.
        PackageTime = COMDateTimeRepresentation.ToCanonicalString(source.PackageTime);
        ErrorData = source.ErrorData;
        ErrorMessage = source.ErrorMessage;
        AttemptTime = COMDateTimeRepresentation.ToCanonicalString(source.AttemptTime);
    }

    [NotNull]
    public string Id { get; private set; }

    [NotNull]
    public string PackageType { get; private set; }

    [NotNull]
    public string PackageTime { get; private set; }

    [NotNull]
    public string ErrorData { get; private set; }

    [NotNull]
    public string ErrorMessage { get; private set; }

    [NotNull]
    public string AttemptTime { get; private set; }

    internal static IBadPackageInfoDescriptor Create([CanBeNull] Integration.Descriptors.IBadPackageInfoDescriptor source)
    {
        return COMDescriptorsFactory.CreateSafely(source, (sourceCur) => new BadPackageInfoDescriptor(sourceCur));
    }
}
}
