/*
 * Exposes an IProtocol to scripts as a COM _Protocol, pairing it with the MNSReportDC it belongs
 * to, which the caller supplies. Document members read through to the protocol, while MNSReportDC
 * wraps the stored circulation. Create returns null when the protocol is null.
 */
using System;
using System.Collections;
using System.Linq;
using System.Runtime.InteropServices;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns;
using TelnoVik.GARLENOR.LandaNex.Core.Data.MNSReport;
using TelnoVik.GARLENOR.LandaNex.Integration.Old.Interop;

namespace TelnoVik.GARLENOR.LandaNex.Integration.Data.MNSReport
{
    [Guid("EA28DC99-96C7-434d-A8CB-DCB731947D15")]
    [ClassInterface(ClassInterfaceType.None)]
    [OldCOMType]
    public class ProtocolCOMAdapter : _Protocol
    {
        #region ctors

        /// <summary>
        /// The circulation is taken as a separate argument because this adapter reads it only from
        /// here, not from the protocol.
        /// </summary>
        private ProtocolCOMAdapter(MNSReportDC dc, IProtocol protocol)
        {
            this.dc = dc;
            this.protocol = protocol;
        }

        #endregion

        #region Implementation of _Document

        public string Text()
        {
            return UserTextHelper.GetText(protocol);
        }

        public string UserType()
        {
            return protocol.Description;
        }

        public string PreviewText()
        {
            return UserTextHelper.GetText(protocol);
        }

        public _MNSReportDC MNSReportDC
        {
            // Create does not check dc, so this returns null when the adapter was built with a
            // null circulation.
            get { return MNSReportDCCOMAdapter.Create(dc); }
        }


        public Guid Id
        {
            get { return protocol.Id; }
        }

        public byte[] Content
        {
            get { return protocol.GetContent(); }
        }

        public IEnumerable Signatures
        {
            // Deferred like the other adapters' Signatures; each item is a SignatureCOMAdapter or
            // null.
            get { return protocol.Signatures.Select(ConvertHelper.SignatureConvert); }
        }

        #endregion

        #region Static wrapping function

        internal static ProtocolCOMAdapter Create(MNSReportDC dc, IProtocol protocol)
        {
            if (protocol == null)
                return null;
            return new ProtocolCOMAdapter(dc,protocol);
        }

        #endregion

        private readonly MNSReportDC dc;
        private readonly IProtocol protocol;
    }
}
