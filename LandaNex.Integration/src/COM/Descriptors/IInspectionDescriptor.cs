/*
 * Declares the minimal COM view of an inspection, exposing only its Id and InspectionCode, both
 * annotated as never null.
 */
using System.Runtime.InteropServices;
using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Integration.COM.Descriptors
{
    [Guid("6F55C5BE-4F57-472b-B21B-D0565D0F0864")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [ComVisible(true)]
    public interface IInspectionDescriptor
    {
        [NotNull]
        string Id { get; }

        [NotNull]
        string InspectionCode { get; }
    }
}
