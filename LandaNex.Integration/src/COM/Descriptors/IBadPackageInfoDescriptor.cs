/*
 * Declares a read-only COM record for one package entry: its id, package type, error data, error
 * message, and package and attempt times. Every member is a not-null string, times included, so
 * callers parse the times themselves.
 */
using System.Runtime.InteropServices;
using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Integration.COM.Descriptors
{
    [Guid("427F713B-9854-4b6a-91D3-F4B9FDCA49A0")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [ComVisible(true)]
    public interface IBadPackageInfoDescriptor
    {
        [NotNull]
        string Id { get; }

        [NotNull]
        string PackageType { get; }

        [NotNull]
        string PackageTime { get; }

        [NotNull]
        string ErrorData { get; }

        [NotNull]
        string ErrorMessage { get; }

        [NotNull]
        string AttemptTime { get; }
    }
}
