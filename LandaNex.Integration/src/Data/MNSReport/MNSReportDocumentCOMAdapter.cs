/*
 * Exposes an MNSReportDocument to scripts as a COM _MNSReportDocument, forwarding each member to
 * the wrapped document when called. Its circulation is wrapped through
 * ConvertHelper.MNSReportDCConvert and its signatures through ConvertHelper.SignatureConvert, so
 * scripts receive adapters rather than core objects. Create maps null to null and is the only way
 * to build an instance; signature adapters lead back here through their Document member.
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
    /// Адаптер, оформляющий MNSReportDocument в COM-объект для передачи в скрипты
    /// </summary>
    [Guid("51509BAE-5DCA-4cbb-8120-CE898A6E3EC0")]
    [ClassInterface(ClassInterfaceType.None)]
    [OldCOMType]
    public class MNSReportDocumentCOMAdapter : _MNSReportDocument
    {
        #region ctors

        private MNSReportDocumentCOMAdapter(MNSReportDocument mnsReportDocument)
        {
            this.mnsReportDocument = mnsReportDocument;
        }

        #region Implementation of _Document

        public string Text()
        {
            // Same result as PreviewText: both ask UserTextHelper for the document's text.
            return UserTextHelper.GetText(mnsReportDocument);
        }

        public string UserType()
        {
            return mnsReportDocument.Description;
        }

        public string PreviewText()
        {
            return UserTextHelper.GetText(mnsReportDocument);
        }

        public _MNSReportDC MNSReportDC
        {
            // Null when the document has no circulation, because the converter forwards to
            // MNSReportDCCOMAdapter.Create.
            get { return ConvertHelper.MNSReportDCConvert(mnsReportDocument.MNSReportDC); }
        }


        public Guid Id
        {
            get { return mnsReportDocument.Id; }
        }

        public byte[] Content
        {
            get { return mnsReportDocument.GetContent(); }
        }

        public IEnumerable Signatures
        {
            // Deferred: each enumeration wraps the document's current signatures again.
            get { return mnsReportDocument.Signatures.Select(t => ConvertHelper.SignatureConvert(t)); }
        }

        #endregion

        #endregion

        #region Static wrapping function

        internal static MNSReportDocumentCOMAdapter Create(MNSReportDocument mnsReportDocument)
        {
            if (mnsReportDocument == null)
                return null;
            return new MNSReportDocumentCOMAdapter(mnsReportDocument);
        }

        #endregion

        private readonly MNSReportDocument mnsReportDocument;
    }
}
