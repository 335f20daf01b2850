/*
 * Exposes an inspection Confirmation to scripts as a COM _Confirmation by forwarding each member
 * to the wrapped confirmation when it is called. The owning circulation and the signatures are
 * wrapped on demand through MNSReportDCCOMAdapter and ConvertHelper.SignatureConvert, so scripts
 * never hold the core objects. Create maps null to null and is the only way to build one.
 */
using System;
using System.Collections;
using System.Linq;
using System.Runtime.InteropServices;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.MNSReport;
using TelnoVik.GARLENOR.LandaNex.Integration.Old.Interop;

namespace TelnoVik.GARLENOR.LandaNex.Integration.Data.MNSReport
{
    /// <summary>
    /// Подтверждение от Инспекции
    /// </summary>
    [Guid("8978B7CD-6665-4e37-B48E-729A37C4601D")]
    [ClassInterface(ClassInterfaceType.None)]
    [OldCOMType]
    public class ConfirmationCOMAdapter : _Confirmation
    {
        #region ctors

        private ConfirmationCOMAdapter(Confirmation confirmation)
        {
            this.confirmation = confirmation;
        }

        #region Implementation of _Document

        public string Text()
        {
            // Text and PreviewText both return UserTextHelper.GetText of the same confirmation, so
            // they give the same string.
            return UserTextHelper.GetText(confirmation);
        }


        public string UserType()
        {
            return confirmation.Description;
        }


        public string PreviewText()
        {
            return UserTextHelper.GetText(confirmation);
        }


        public _MNSReportDC MNSReportDC
        {
            // Wrapped anew on each read; null when the confirmation has no circulation.
            get { return MNSReportDCCOMAdapter.Create(confirmation.MNSReportDC); }
        }


        public Guid Id
        {
            get { return confirmation.Id; }
        }

        public byte[] Content
        {
            // Calls GetContent on every read rather than storing the bytes.
            get { return confirmation.GetContent(); }
        }

        public IEnumerable Signatures
        {
            get { return confirmation.Signatures.Select(t => ConvertHelper.SignatureConvert(t)); }
        }

        public DateTime SendTime
        {
            get { return confirmation.SendTime; }
        }

        #endregion

        #endregion

        #region Static wrapping function

        internal static ConfirmationCOMAdapter Create(Confirmation confirmation)
        {
            if (confirmation == null)
                return null;
            return new ConfirmationCOMAdapter(confirmation);
        }

        #endregion
        private readonly Confirmation confirmation;
    }
}
