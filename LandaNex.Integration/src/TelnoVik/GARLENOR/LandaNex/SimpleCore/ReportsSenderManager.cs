/*
 * COM-facing pass-through to ReportsSenderWrapper. Each member forwards to the wrapper after
 * turning untyped COM collections into typed sequences: DC objects become their Id values and
 * file-name collections become strings. The wrapper is created in the constructor and kept for the
 * object's lifetime.
 */
using System;
using System.Collections;
using System.Linq;
using System.Runtime.InteropServices;

using TelnoVik.GARLENOR.LandaNex.Integration.Data.MNSReport;
using TelnoVik.GARLENOR.LandaNex.Integration.Interop;
using TelnoVik.GARLENOR.LandaNex.Integration.Old.Interop;
using TelnoVik.GARLENOR.LandaNex.Integration.ServicesImpl.ReportSenderServices;

namespace TelnoVik.GARLENOR.LandaNex.SimpleCore
{
    [Guid("E9E4D423-9AD4-4F71-B8D8-AE02B42E2CE3")]
    [ClassInterface(ClassInterfaceType.None)]
    [RegisteredComType]
    [OldCOMType]
    [Obsolete("Этот класс предназначен только для использования интеграторами.")]
    public class ReportsSenderManager : _ReportsSenderManager
    {
        public ReportsSenderManager()
        {
            reportsSenderWrapper = new ReportsSenderWrapper();
        }

        public void Run()
        {
            reportsSenderWrapper.Run();
        }

        public void RunAndCheck(IEnumerable mnsReportDCs)
        {
            // Cast and Select are lazy, so a wrong element type throws InvalidCastException only
            // when the wrapper enumerates, while a null collection makes Cast throw
            // ArgumentNullException at once.
            reportsSenderWrapper.RunAndCheck(mnsReportDCs.Cast<_MNSReportDC>().Select(dc => dc.Id));
        }

        public void RunAndSend(IEnumerable mnsReportDCs)
        {
            reportsSenderWrapper.RunAndSend(mnsReportDCs.Cast<_MNSReportDC>().Select(dc => dc.Id));
        }

        public void RunAndAddPfrBunches([MarshalAs(UnmanagedType.AsAny), In] IEnumerable bunchesFilenames, [MarshalAs(UnmanagedType.AsAny), In] IEnumerable attachmentsFilenames)
        {
            reportsSenderWrapper.RunAndAddPfrBunches(bunchesFilenames.Cast<string>(), attachmentsFilenames.Cast<string>());
        }

        public void RunAndCreatePfrLetter([In] string senderRegNumber, [In] string letterTopic, [In] string letterBody, [MarshalAs(UnmanagedType.AsAny), In] IEnumerable attachmentsFilenames)
        {
            // Routes to the RunAndCreateLetter overload that takes a sender registration number,
            // not the overload with orgId and receiverId used below.
            reportsSenderWrapper.RunAndCreateLetter(senderRegNumber, letterTopic, letterBody, attachmentsFilenames.Cast<string>());
        }

        public void RunAndCreateLetter(string orgId, string receiverId, string letterTopic, string letterBody, IEnumerable attachmentsFilenames)
        {
            reportsSenderWrapper.RunAndCreateLetter(orgId, receiverId, letterTopic, letterBody, attachmentsFilenames.Cast<string>());
        }

        public void RunAndAddPfrBunches2([MarshalAs(UnmanagedType.AsAny), In] IEnumerable bunchesFilenames, [MarshalAs(UnmanagedType.AsAny), In] IEnumerable attachmentsFilenames, [MarshalAs(UnmanagedType.AsAny), In] IEnumerable checkXmlProtocolsFilenames, string checkXMLVersion)
        {
            // Same as RunAndAddPfrBunches, plus protocol file names and a checkXMLVersion string
            // forwarded unchanged.
            reportsSenderWrapper.RunAndAddPfrBunches(bunchesFilenames.Cast<string>(), attachmentsFilenames.Cast<string>(), checkXmlProtocolsFilenames.Cast<string>(), checkXMLVersion);
        }

        private readonly ReportsSenderWrapper reportsSenderWrapper;
    }
}
