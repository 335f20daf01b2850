/*
 * Dual COM interface for a core that takes a client id and version in Initialize. It can list,
 * find by Guid, create from bytes or a file, remove and check _MNSReportDC objects, and both
 * remove and check come with a Can... test.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using TelnoVik.GARLENOR.LandaNex.Integration.Data.MNSReport;
using TelnoVik.GARLENOR.LandaNex.Integration.Old.Interop;

namespace TelnoVik.GARLENOR.LandaNex.SimpleCore
{
    [Guid("A3694DE4-FA6F-36C7-A3E5-2605648864C1")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [OldCOMType]
    public interface _LandaNexSimpleCore
    {
       void Initialize(String clientId, String clientVersion);

        IEnumerable GetActiveMNSReportDCs();

        _MNSReportDC FindMNSReportDC(Guid dcId);

        _MNSReportDC CreateReportDC(Byte[] reportContent);
        _MNSReportDC CreateReportDCFromFile(String path);
        Boolean CanRemoveDC(_MNSReportDC mnsReportDC);
        void RemoveDC(_MNSReportDC mnsReportDC);

        Boolean CanCheckReport(_MNSReportDC mnsReportDC);
        void CheckReport(_MNSReportDC mnsReportDC);

    }
}
