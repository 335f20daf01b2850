/*
 * Exposes an ISignature to scripts as a COM _Signature, with its certificate, document and signing
 * subject wrapped on demand by their adapters. The document is treated as an MNSReportDocument,
 * and the subject is chosen from that document's circulation by the signature's type. Create
 * returns null for a null signature and is the only way to build an instance.
 */
using System;
using System.Runtime.InteropServices;

using TelnoVik.GARLENOR.DocumentCirculationsDescription;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns;
using TelnoVik.GARLENOR.LandaNex.Core.Data.MNSReport;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;
using TelnoVik.GARLENOR.LandaNex.Integration.Data.MNSReport;
using TelnoVik.GARLENOR.LandaNex.Integration.Old.Data.Subjects;
using TelnoVik.GARLENOR.LandaNex.Integration.Old.Interop;

namespace TelnoVik.GARLENOR.LandaNex.Integration.Data
{
    /// <summary>
    /// Адаптер, оформляющий ISignature в COM-объект для передачи в скрипты
    /// </summary>
    [Guid("D7183912-E992-4814-A38D-68885FC868C9")]
    [ClassInterface(ClassInterfaceType.None)]
    [OldCOMType]
    public class SignatureCOMAdapter : _Signature
    {
        #region ctors

        private SignatureCOMAdapter(ISignature signature)
        {
            this.signature = signature;
        }

        #endregion

        #region Implementation of _Signature

        public _Certificate Certificate
        {
            get { return CertificateCOMAdapter.Create(signature.Certificate); }
        }

        public _MNSReportDocument Document
        {
            // The explicit cast throws InvalidCastException when the document is some other type;
            // a null document casts to null and yields null.
            get { return MNSReportDocumentCOMAdapter.Create((MNSReportDocument) signature.Document); }
        }

        public _Subject Subject
        {
            get { return SubjectCOMAdapter.Create(GetSubject()); }
        }

        public byte[] Content
        {
            get { return signature.Content; }
        }

        #endregion

        #region Static wrapping function

        internal static SignatureCOMAdapter Create(ISignature signature)
        {
            if (signature == null)
                return null;
            return new SignatureCOMAdapter(signature);
        }

        #endregion

        private ISubject GetSubject()
        {
            SignatureType signatureType = signature.SignatureTypeObsolete;
            // Needs the document to be an MNSReportDocument with a circulation; otherwise the cast
            // or the MNSReportDC dereference throws.
            MNSReportDC doc = ((MNSReportDocument) signature.Document).MNSReportDC;
            // Maps the signature type to one of the circulation's parties, e.g. an Organization
            // signature returns doc.Organization; any other type throws with its name in the
            // message.
            if (signatureType.Equals(SignatureTypes.Inspection))
                return doc.Inspection;
            if (signatureType.Equals(SignatureTypes.Organization))
                return doc.Organization;
            if (signatureType.Equals(SignatureTypes.Provider))
                return doc.Provider;
            throw new Exception("Неизвестный тип субъекта: " + signatureType.Name);
        }

        private readonly ISignature signature;
    }
}
