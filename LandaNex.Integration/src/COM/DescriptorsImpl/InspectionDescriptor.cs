/*
 * Exposes an inspection to COM clients as a fixed pair of strings, its inspection code and id,
 * both copied from the integration descriptor when constructed. The private constructor is reached
 * only through Create, which passes it to COMDescriptorsFactory.CreateSafely together with the
 * possibly null source.
 */
using System.Runtime.InteropServices;
using TelnoVik.GARLENOR.LandaNex.Integration.COM.Descriptors;
using TelnoVik.GARLENOR.LandaNex.Integration.COM.Tools;

namespace TelnoVik.GARLENOR.LandaNex.Integration.COM.DescriptorsImpl
{
[ComVisible(true), ClassInterface(ClassInterfaceType.None), Guid("2628F46A-206A-429e-8F87-9B1FF5717295")]
public class InspectionDescriptor : IInspectionDescriptor
{
    private InspectionDescriptor([NotNull] Integration.Descriptors.IInspectionDescriptor source)
    {
        InspectionCode = source.InspectionCode;
        Id = source.Id;
    }

    [NotNull]
    public string InspectionCode { get; private set; }

    [NotNull]
    public string Id { get; private set; }

    internal static IInspectionDescriptor Create([CanBeNull] Integration.Descriptors.IInspectionDescriptor source)
    {
        return COMDescriptorsFactory.CreateSafely(source, (sourceCur) => new InspectionDescriptor(sourceCur));
    }
}
}
