/*
 * Exposes an MNSReportDC document circulation to scripts as a COM _MNSReportDC. The status,
 * report, provider protocol, confirmation and last protocol are each wrapped by their own adapter
 * on every access, and the shown adapters return null when the part is missing. Instances come
 * only from Create, which returns null for a null circulation.
 */
using System;
using System.Runtime.InteropServices;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.MNSReport;
using TelnoVik.GARLENOR.LandaNex.Integration.Old.Interop;

namespace TelnoVik.GARLENOR.LandaNex.Integration.Data.MNSReport
{
    /// <summary>
    /// Адаптер, оформляющий MNSReportDC в COM-объект для передачи в скрипты
    /// </summary>
    [Guid("44091A92-1769-4d82-83E3-61117B97413D")]
    [ClassInterface(ClassInterfaceType.None)]
    [OldCOMType]
    public class MNSReportDCCOMAdapter : _MNSReportDC
    {
        #region ctors

        private MNSReportDCCOMAdapter(MNSReportDC dc)
        {
            this.dc = dc;
        }

        #endregion

        #region Implementation of _MNSReportDC

        public _MNSReportDCStatus GetStatus()
        {
            // The status adapter returns null when UIStatus is null, so scripts must check before
            // reading UserText.
            return MNSReportDCStatusCOMAdapter.Create(dc.UIStatus);
        }

        public Guid Id
        {
            get { return dc.Id; }
        }

        public DateTime CreateTime
        {
            get { return dc.CreateTime; }
        }

        public _Report Report
        {
            get { return ReportCOMAdapter.Create(dc.Report); }
        }

        public _ProviderProtocol ProviderProtocol
        {
            get { return ProviderProtocolCOMAdapter.Create(dc.ProviderProtocol); }
        }

        public _Confirmation Confirmation
        {
            get { return ConfirmationCOMAdapter.Create(dc.Confirmation); }
        }

        public _Protocol Protocol
        {
            // The circulation itself is passed along with LastProtocol so the protocol adapter can
            // hand this circulation back from its MNSReportDC member; null when there is no last
            // protocol.
            get { return ProtocolCOMAdapter.Create(dc, dc.LastProtocol); }
        }

        #endregion

        #region Static wrapping function

        internal static MNSReportDCCOMAdapter Create(MNSReportDC dc)
        {
            if (dc == null)
                return null;
            return new MNSReportDCCOMAdapter(dc);
        }

        #endregion

        public MNSReportDC MNSReportDC
        {
            get { return dc; }
        }

        private readonly MNSReportDC dc;
    }
}
