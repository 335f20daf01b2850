/*
 * Declares the dual COM interface for a counted collection: clients read Count and get an
 * IEnumeratorWrapper from GetEnumerator to visit the items.
 */
using System.Runtime.InteropServices;
using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Integration.COM.Collections
{
    [Guid("A6CE94B0-BDF0-4b87-A137-84CFB5BE5476")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [ComVisible(true)]
    public interface ICollectionWrapper
    {
        [NotNull]
        IEnumeratorWrapper GetEnumerator();

        int Count { get; }
    }
}
