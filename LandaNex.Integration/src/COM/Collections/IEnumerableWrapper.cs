/*
 * Declares the dual COM interface for an uncounted sequence, whose single member returns an
 * IEnumeratorWrapper for stepping through it.
 */
using System.Runtime.InteropServices;
using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Integration.COM.Collections
{
    [Guid("FD35A664-E4CE-46ab-B660-CF2A6F6AB68C")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [ComVisible(true)]
    public interface IEnumerableWrapper
    {
        [NotNull]
        IEnumeratorWrapper GetEnumerator();
    }
}
