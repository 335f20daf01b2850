/*
 * Dual COM interface to which COM clients add strings one at a time.
 */
using System.Runtime.InteropServices;

namespace TelnoVik.GARLENOR.LandaNex.Integration.Interop
{
    using Old.Interop;

    [Guid("3F618F6B-E1B8-461f-8280-D591FDE12659")]
    [OldCOMType]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface _StringsCollection
    {
        /// <summary>
        /// COM callers may omit the argument, and the declared default value is then used.
        /// </summary>
        void Add([Optional,DefaultParameterValue("")]string item);
    }
}
