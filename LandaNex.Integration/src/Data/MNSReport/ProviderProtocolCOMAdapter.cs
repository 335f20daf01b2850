/*
 * Exposes an IProviderProtocol to COM through the _ProviderProtocol interface. Each member
 * forwards to the wrapped protocol, and the adapter holds no state besides that reference.
 * Instances come only from Create, which maps a null protocol to a null adapter. The linked DC is
 * wrapped again through MNSReportDCCOMAdapter, and signatures are converted by ConvertHelper.
 */
using System;
using System.Collections;
using System.Linq;
using System.Runtime.InteropServices;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Integration.Old.Interop;
using TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data;

namespace TelnoVik.GARLENOR.LandaNex.Integration.Data.MNSReport
{
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("64BC9341-87F9-4d3e-B15E-BB414DBDCA64")]
    [OldCOMType]
    public class ProviderProtocolCOMAdapter : _ProviderProtocol
    {
        private readonly IProviderProtocol providerProtocol;

        private ProviderProtocolCOMAdapter(IProviderProtocol providerProtocol)
        {
            this.providerProtocol = providerProtocol;
        }

        public string Text()
        {
            return UserTextHelper.GetText(providerProtocol);
        }

        public string UserType()
        {
            return providerProtocol.Description;
        }

        public string PreviewText()
        {
            return UserTextHelper.GetText(providerProtocol);
        }

        #region _MNSReportDC Members

        public _MNSReportDC MNSReportDC
        {
            // The DC must be a Core MNSReportDC at runtime; any other type makes the cast throw
            // InvalidCastException.
            get { return MNSReportDCCOMAdapter.Create((TelnoVik.GARLENOR.LandaNex.Core.Data.MNSReport.MNSReportDC)providerProtocol.DC); }
        }

        #endregion

        #region _Document Members

        public Guid Id
        {
            get { return providerProtocol.Id; }
        }

        public byte[] Content
        {
            get { return providerProtocol.GetContent(); }
        }

        public IEnumerable Signatures
        {
            // Select is lazy, so each signature is converted only when the caller enumerates, and
            // again on every new enumeration.
            get { return providerProtocol.Signatures.Select(t => ConvertHelper.SignatureConvert(t)); }
        }

        #endregion

        #region _ProviderProtocol Members

        public LandaNexCheckResult CheckResult
        {
            get { return providerProtocol.CheckResult; }
        }

        #endregion

        internal static ProviderProtocolCOMAdapter Create(IProviderProtocol providerProtocol)
        {
            return providerProtocol == null ? null : new ProviderProtocolCOMAdapter(providerProtocol);
        }
    }
}
