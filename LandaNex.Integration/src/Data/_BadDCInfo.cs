/*
 * Old-style COM interface, marked OldCOMType, that pairs a DocumentCirculationId Guid with an
 * untyped enumerable of BadTransactionInfos.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;

using TelnoVik.GARLENOR.LandaNex.Integration.Old.Interop;

namespace TelnoVik.GARLENOR.LandaNex.Integration.Data
{
    [OldCOMType]
    [Guid("1d807d91-fe84-472e-9e03-8dbeabcaf270"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface _BadDCInfo
    {
        Guid DocumentCirculationId { get; }
        IEnumerable BadTransactionInfos { get; }
    }
}
