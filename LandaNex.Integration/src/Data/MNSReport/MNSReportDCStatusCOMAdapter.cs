/*
 * Wraps a status's user text as a COM _MNSReportDCStatus holding just that string.
 */
using System.Runtime.InteropServices;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Integration.Old.Interop;

namespace TelnoVik.GARLENOR.LandaNex.Integration.Data.MNSReport
{
    [Guid("5FC7FA50-7BAF-4d59-A93C-08FB8148CE16")]
    [ClassInterface(ClassInterfaceType.None)]
    [OldCOMType]
    public class MNSReportDCStatusCOMAdapter : _MNSReportDCStatus
    {
        #region ctors

        private MNSReportDCStatusCOMAdapter(string userText)
        {
            this.userText = userText;
        }

        #endregion

        public string UserText
        {
            get { return userText; }
        }

        /// <summary>
        /// Fixed at construction; the adapter keeps no link to the status it came from.
        /// </summary>
        private readonly string userText;

        #region Static wrapping function

        /// <summary>
        /// Returns null for null or empty text, so a status object built here always carries
        /// non-empty text.
        /// </summary>
        internal static MNSReportDCStatusCOMAdapter Create(string statusUserText)
        {
            if (string.IsNullOrEmpty(statusUserText))
                return null;
            return new MNSReportDCStatusCOMAdapter(statusUserText);
        }

        internal static MNSReportDCStatusCOMAdapter Create(DCUIStatus status)
        {
            // Only the status itself is checked; its UserText is stored as is, even if null or
            // empty.
            if (status == null)
                return null;
            return new MNSReportDCStatusCOMAdapter(status.UserText);
        }

        #endregion
    }
}
