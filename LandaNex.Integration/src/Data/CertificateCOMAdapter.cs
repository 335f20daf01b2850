/*
 * Exposes an ICertificate to scripts as a COM _Certificate, reading content, serial number, owner
 * and validity dates through to the wrapped certificate. The Subject member does not come from the
 * certificate: it wraps a fresh placeholder subject on each read. Create returns null for a null
 * certificate and is the only way to build an instance.
 */
using System;
using System.Runtime.InteropServices;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;
using TelnoVik.GARLENOR.LandaNex.Integration.Old.Data.Subjects;
using TelnoVik.GARLENOR.LandaNex.Integration.Old.Interop;

namespace TelnoVik.GARLENOR.LandaNex.Integration.Data
{
    /// <summary>
    /// Адаптер, оформляющий ICertificate в COM-объект для передачи в скрипты
    /// </summary>
    [Guid("1A9832DD-9F9E-4590-A373-B2729E3D3E32")]
    [ClassInterface(ClassInterfaceType.None)]
    [OldCOMType]
    public class CertificateCOMAdapter : _Certificate
    {
        #region ctors

        private CertificateCOMAdapter(ICertificate certificate)
        {
            this.certificate = certificate;
        }

        #region Implementation of _Certificate

        public byte[] Content
        {
            get { return certificate.Content; }
        }

        public string SerialNumber
        {
            get { return certificate.SerialNumber; }
        }

        public string OwnerName
        {
            get { return certificate.OwnerName; }
        }

        public DateTime ValidFrom
        {
            get { return certificate.ValidFrom; }
        }

        public DateTime ValidTo
        {
            get { return certificate.ValidTo; }
        }

        public _Subject Subject
        {
            get
            {
                // A new SubjectProxy is built per read, so two reads give distinct objects with
                // the same fixed data.
                return SubjectCOMAdapter.Create(new SubjectProxy());
            }
        }

        #endregion

        /// <summary>
        /// Placeholder subject built from an empty string whose SubjectType is a fixed text; since
        /// that text matches none of SubjectCOMAdapter.UserType's cases, scripts get its
        /// unknown-type label with this text in parentheses.
        /// </summary>
        private class SubjectProxy : Subject
        {
            public SubjectProxy()
                : base(string.Empty)
            {
            }

            #region Overrides of Subject

            public override string SubjectType
            {
                get { return "субъект-заглушка"; }
            }

            #endregion
        }

        #endregion

        #region Static wrapping function

        internal static CertificateCOMAdapter Create(ICertificate certificate)
        {
            if (certificate == null)
                return null;
            return new CertificateCOMAdapter(certificate);
        }

        #endregion

        public ICertificate Certificate
        {
            get { return certificate; }
        }

        private readonly ICertificate certificate;
    }
}
