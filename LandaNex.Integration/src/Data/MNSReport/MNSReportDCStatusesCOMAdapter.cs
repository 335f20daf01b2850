/*
 * Gives scripts a fixed set of named status objects. Each property builds a new
 * MNSReportDCStatusCOMAdapter from a constant non-empty text on every read, so none returns null,
 * and two reads never give the same object, so comparison has to be by UserText rather than by
 * identity.
 */
using System.Runtime.InteropServices;

using TelnoVik.GARLENOR.LandaNex.Integration.Interop;
using TelnoVik.GARLENOR.LandaNex.Integration.Old.Interop;

namespace TelnoVik.GARLENOR.LandaNex.Integration.Data.MNSReport
{
    /// <summary>
    /// Marked RegisteredComType, unlike the per-object adapters, and has only the implicit
    /// parameterless constructor, so it can be created directly.
    /// </summary>
    [Guid("BA160801-7840-4e4d-ABF5-8534D9957032")]
    [ClassInterface(ClassInterfaceType.None)]
    [OldCOMType]
    [RegisteredComType]
    public class MNSReportDCStatusesCOMAdapter : _MNSReportDCStatuses
    {
        public _MNSReportDCStatus Unprocessed
        {
            get { return MNSReportDCStatusCOMAdapter.Create("Непроверенный"); }
        }

        public _MNSReportDCStatus Checking
        {
            get { return MNSReportDCStatusCOMAdapter.Create("Проходящий проверку"); }
        }

        public _MNSReportDCStatus CheckedErrors
        {
            get { return MNSReportDCStatusCOMAdapter.Create("С ошибками"); }
        }

        public _MNSReportDCStatus CheckedWarnings
        {
            get { return MNSReportDCStatusCOMAdapter.Create("С предупреждениями"); }
        }

        public _MNSReportDCStatus CheckedOK
        {
            get { return MNSReportDCStatusCOMAdapter.Create("Полностью корректный"); }
        }

        public _MNSReportDCStatus Sending
        {
            get { return MNSReportDCStatusCOMAdapter.Create("Отправленный"); }
        }

        /// <summary>
        /// Uses the same text as Sending, so a UserText comparison cannot tell these two statuses
        /// apart.
        /// </summary>
        public _MNSReportDCStatus SendWithConfirmation
        {
            get { return MNSReportDCStatusCOMAdapter.Create("Отправленный"); }
        }

        public _MNSReportDCStatus SendWithReceipt
        {
            get { return MNSReportDCStatusCOMAdapter.Create("Полученный инспекцией"); }
        }

        public _MNSReportDCStatus Protocol
        {
            get { return MNSReportDCStatusCOMAdapter.Create("Проверенный инспекцией"); }
        }
    }
}
