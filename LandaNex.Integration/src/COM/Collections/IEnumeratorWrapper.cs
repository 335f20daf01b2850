/*
 * Declares the dual COM cursor interface: call MoveNext until it returns false, read Current after
 * each true result, and call Reset to start over.
 */
using System.Runtime.InteropServices;
using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Integration.COM.Collections
{
    [Guid("EC31903F-C7CE-4bfa-A82B-78B1AC55B438")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [ComVisible(true)]
    public interface IEnumeratorWrapper
    {
        bool MoveNext();

        void Reset();

        [NotNull]
        object Current { get; }
    }
}
