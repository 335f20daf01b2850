/*
 * Converts an internal IDCDescriptor into the COM-side DCDescriptor class. The result is marked
 * CanBeNull, so callers must handle a null result for some sources.
 */
using System.Runtime.InteropServices;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Integration.COM.DescriptorsImpl;
using TelnoVik.GARLENOR.LandaNex.Integration.Descriptors;

namespace TelnoVik.GARLENOR.LandaNex.Integration.COM.Tools
{
    [ComVisible(false)]
    public interface ICOMDCDescriptorFactory
    {
        [CanBeNull]
        DCDescriptor CreateDCDescriptor([NotNull] IDCDescriptor source);
    }
}
