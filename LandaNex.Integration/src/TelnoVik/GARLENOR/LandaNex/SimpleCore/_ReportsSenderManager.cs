/*
 * Dual COM interface for starting the report sender. It can start plainly or with work to do at
 * start: checking or sending given DCs, adding Pfr bunches, or creating letters.
 */
using System.Collections;
using System.Runtime.InteropServices;
using TelnoVik.GARLENOR.LandaNex.Integration.Old.Interop;

namespace TelnoVik.GARLENOR.LandaNex.SimpleCore
{
    [Guid("8BC31420-CFA3-3593-BC90-7A358D31F213")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [OldCOMType]
    public interface _ReportsSenderManager
    {
        void Run();

        void RunAndCheck(IEnumerable mnsReportDCs);

        void RunAndSend(IEnumerable mnsReportDCs);

        /// <summary>
        /// File-name lists are marshalled with UnmanagedType.AsAny, which picks the unmanaged form
        /// from the argument's runtime type.
        /// </summary>
        void RunAndAddPfrBunches([In, MarshalAs(UnmanagedType.AsAny)] IEnumerable bunchesFilenames,
                                 [In, MarshalAs(UnmanagedType.AsAny)] IEnumerable attachmentsFilenames);

        /// <summary>
        /// Unlike RunAndCreateLetter, this identifies the sender by a registration number instead
        /// of taking organization and receiver ids.
        /// </summary>
        void RunAndCreatePfrLetter([In] string senderRegNumber, [In] string letterTopic, [In] string letterBody,
                                   [In, MarshalAs(UnmanagedType.AsAny)] IEnumerable attachmentsFilenames);

        void RunAndCreateLetter([In] string orgId, [In] string receiverId, [In] string letterTopic, [In] string letterBody,
                                [In, MarshalAs(UnmanagedType.AsAny)] IEnumerable attachmentsFilenames);

        /// <summary>
        /// Extends RunAndAddPfrBunches with file names of check protocols and a checkXMLVersion
        /// string.
        /// </summary>
        void RunAndAddPfrBunches2([In, MarshalAs(UnmanagedType.AsAny)] IEnumerable bunchesFilenames,
                                  [In, MarshalAs(UnmanagedType.AsAny)] IEnumerable attachmentsFilenames,
                                  [In, MarshalAs(UnmanagedType.AsAny)] IEnumerable checkXmlProtocolsFilenames, string checkXMLVersion);
    }
}
