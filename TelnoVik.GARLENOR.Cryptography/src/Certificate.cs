/*
 * Wraps a native CryptoAPI certificate context handle and exposes its encoded bytes, names, serial
 * number, validity dates, hash and private-key lookup. The handle comes from one of three sources:
 * duplicating an existing context, decoding DER or PEM bytes, or creating a self-signed
 * certificate from a name and validity range. The finalizer releases it. Equality, ordering,
 * hashing and serialization all work on the encoded bytes returned by Serialize, so two instances
 * with the same encoding compare equal. Issuer, Subject and the private-key certificate are
 * computed on first use and cached in fields, while other properties read the native context on
 * each call.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Windows.Forms;

using Copypasted.JetBrains.Annotations;

using TelnoVik.GARLENOR.Cryptography.Utilities;

namespace TelnoVik.GARLENOR.Cryptography
{
    [Serializable]
    public class Certificate : IComparable, ISerializable
    {
        /// <summary>
        /// Native context held by this instance and released only in the finalizer, so it must stay
        /// valid for the object's whole lifetime.
        /// </summary>
        private readonly IntPtr certificate;
        private string issuer;
        /// <summary>
        /// Cache for CertificateWithPrivateKey: either this instance or a matching certificate
        /// found in the default stores.
        /// </summary>
        private Certificate certificateWithPrivateKey;
        private string subject;

        public Certificate([NotNull] IntPtr certificate)
        {
            // Duplicating gives this instance its own reference to the context, so the caller may
            // free the handle it passed without affecting this object.
            this.certificate = CommonApi.CertDuplicateCertificateContext(certificate);
        }

        /// <summary>
        /// Accepts DER bytes or PEM text, where PEM is recognised by a leading '-' and turned into
        /// DER first. Throws Win32Exception when the native call cannot parse the bytes.
        /// </summary>
        public Certificate([NotNull] byte[] data)
        {
            data = ConvertFromBase64IfNeed(data);
            certificate = CommonApi.CertCreateCertificateContext(CommonApi.X509_ASN_ENCODING | CommonApi.PKCS_7_ASN_ENCODING, data, data.Length);
            if (certificate == IntPtr.Zero)
                throw new Win32Exception();
        }

        public Certificate([NotNull] string name, [NotNull] DateTime validFrom, [NotNull] DateTime validTo)
            : this(name, name, validFrom, validTo)
        {
        }

        /// <summary>
        /// Builds a self-signed certificate whose X.500 name holds quoted CN and SN attributes.
        /// CertStrToName is called twice: first with no buffer to learn the encoded size, then into
        /// a pinned array of exactly that size.
        /// </summary>
        public Certificate([NotNull] string name, [NotNull] string subjectName, [NotNull] DateTime validFrom, [NotNull] DateTime validTo)
        {
            var nameString = String.Format("CN={0}, SN={1}", WrapX509Value(name), WrapX509Value(subjectName));
            int size = 0;
            if (!CommonApi.CertStrToName(
                CommonApi.X509_ASN_ENCODING,
                nameString,
                CommonApi.CERT_X500_NAME_STR,
                IntPtr.Zero,
                IntPtr.Zero,
                ref size,
                IntPtr.Zero))
                throw new Win32Exception();

            var rawname = new byte[size];
            // The array must stay pinned while its address sits in the subject blob, so
            // CertCreateSelfSignCertificate has to be called inside this block.
            using (PinHandle nameHandle = new PinHandle(rawname))
            {
                if (!CommonApi.CertStrToName(
                    CommonApi.X509_ASN_ENCODING,
                    nameString,
                    CommonApi.CERT_X500_NAME_STR,
                    IntPtr.Zero,
                    nameHandle.GetAddress(),
                    ref size,
                    IntPtr.Zero))
                    throw new Win32Exception();

                // Both dates are converted to UTC before they become SYSTEMTIME values.
                var validFromValue = new CommonApi.SYSTEMTIME(validFrom.ToUniversalTime());
                var validToValue = new CommonApi.SYSTEMTIME(validTo.ToUniversalTime());
                var subjectBlob = new CommonApi.CRYPT_BLOB
                                      {
                                          data = nameHandle.GetAddress(),
                                          dataSize = size
                                      };
                certificate = CommonApi.CertCreateSelfSignCertificate(
                    IntPtr.Zero, ref subjectBlob, 0,
                    IntPtr.Zero, IntPtr.Zero, ref validFromValue, ref validToValue, IntPtr.Zero);

                if (certificate == IntPtr.Zero)
                    throw new Win32Exception();
            }
        }

        public Certificate([NotNull] SerializationInfo info, StreamingContext context)
            : this((byte[])info.GetValue("data", typeof(byte[])))
        {
        }

        /// <summary>
        /// Orders by encoded bytes, comparing the other certificate's bytes against this one's.
        /// Throws ArgumentException for null or for a different runtime type.
        /// </summary>
        public virtual int CompareTo([NotNull] object obj)
        {
            if (obj == null || obj.GetType() != GetType())
                throw new ArgumentException();
            return Bytes.Compare(((Certificate)obj).Serialize(), Serialize());
        }

        public void GetObjectData([NotNull] SerializationInfo info, StreamingContext context)
        {
            // Stores only the encoded certificate under "data", which the serialization
            // constructor feeds back through the byte-array constructor.
            info.AddValue("data", Serialize());
        }

        /// <summary>
        /// Shows the system certificate dialog. Returns true on success and false when the native
        /// call fails with error 1223. Any other native error is thrown.
        /// </summary>
        public bool Display([CanBeNull] IWin32Window parentWindow, [NotNull] string title)
        {
            CommonApi.CRYPTUI_VIEWCERTIFICATE_STRUCT viewInfo = new CommonApi.CRYPTUI_VIEWCERTIFICATE_STRUCT();
            // The native struct expects its own unmanaged size in this field before the call.
            viewInfo.size = Marshal.SizeOf(typeof(CommonApi.CRYPTUI_VIEWCERTIFICATE_STRUCT));
            if (parentWindow != null)
                viewInfo.parentWindowHandle = parentWindow.Handle;
            viewInfo.flags = 164;
            viewInfo.title = title;
            viewInfo.certificate = certificate;
            bool propertiesChanged = false;
            if (!CommonApi.CryptUIDlgViewCertificate(ref viewInfo, ref propertiesChanged))
            {
                var exception = new Win32Exception();
                if (exception.NativeErrorCode == 1223)
                    return false;
                throw exception;
            }
            return true;
        }

        [NotNull]
        public byte[] Serialize()
        {
            // Copies the encoded bytes out of the native context into a new managed array, so
            // callers can modify the result without touching the context's memory.
            CommonApi.CERT_CONTEXT context = GetCertificateContext();
            var rawCert = new byte[context.encodedCertificateSize];
            Marshal.Copy(context.encodedCertificate, rawCert, 0, context.encodedCertificateSize);
            return rawCert;
        }

        /// <summary>
        /// Equal only when both objects have exactly the same runtime type and identical encoded
        /// bytes. GetHashCode hashes the same bytes, so the two stay consistent.
        /// </summary>
        public override bool Equals([CanBeNull] object otherObject)
        {
            if (otherObject == null)
                return false;
            if (GetType() != otherObject.GetType())
                return false;
            var otherCertificate = (Certificate)otherObject;
            return Bytes.Compare(Serialize(), otherCertificate.Serialize()) == 0;
        }

        public override int GetHashCode()
        {
            return Bytes.GetHashCode(Serialize());
        }

        [NotNull]
        public override string ToString()
        {
            // Builds a Russian-language summary; each of the three values is read from the native
            // context again on every call.
            return String.Format(
                "Выдан на имя \"{0}\", годен до {1}, серийный номер {2}",
                Name,
                ValidTo,
                SerialNumber
                );
        }

        public bool HasPrivateKey()
        {
            // Goes through CertificateWithPrivateKey, so the first call may scan the default
            // stores.
            return CertificateWithPrivateKey != null;
        }

        ~Certificate()
        {
            // Releases the context obtained in the constructor once the object is collected.
            CommonApi.CertFreeCertificateContext(certificate);
        }

        [NotNull]
        public AliveHandle GetHandle()
        {
            // Wraps the raw context together with this instance.
            return new AliveHandle(certificate, this);
        }

        [NotNull]
        public CommonApi.CERT_CONTEXT GetCertificateContext()
        {
            // Reads a snapshot of CERT_CONTEXT; the pointers inside it are valid only while this
            // instance has not been finalized.
            return (CommonApi.CERT_CONTEXT)
                   Marshal.PtrToStructure(certificate, typeof(CommonApi.CERT_CONTEXT));
        }

        [NotNull]
        public CommonApi.CERT_INFO GetCertificateInfo()
        {
            return (CommonApi.CERT_INFO)
                   Marshal.PtrToStructure(
                       GetCertificateContext().certificateInformation,
                       typeof(CommonApi.CERT_INFO));
        }

        public string Issuer
        {
            get
            {
                // Filled together with Subject on first access by parsing the encoded bytes with
                // X509Certificate.
                if (issuer == null)
                    InitializeFieldsFromX09Certificate();
                return issuer;
            }
        }

        public string Subject
        {
            get
            {
                if (subject == null)
                    InitializeFieldsFromX09Certificate();
                return subject;
            }
        }

        [NotNull]
        public string Name
        {
            get
            {
                // Two-call pattern: the first call, with no buffer, returns the required length,
                // and the second fills a builder of that capacity. A length mismatch throws.
                int len = CommonApi.CertGetNameString(
                    certificate, 4, 0, null, null, 0);
                var sb = new StringBuilder(len);
                if (len != CommonApi.CertGetNameString(
                    certificate, 4, 0, null, sb, len))
                    throw new Exception();
                return sb.ToString();
            }
        }

        [NotNull]
        public string SerialNumber
        {
            get
            {
                // The serial blob is stored least-significant byte first, so it is reversed before
                // hex formatting. For example, stored bytes 0x01 0xA0 become "A001".
                CommonApi.CRYPT_BLOB value = GetCertificateInfo().serialNumber;
                byte[] valueBytes = value.ReadBytes();
                Array.Reverse(valueBytes);

                var sb = new StringBuilder();
                for (int i = 0; i < valueBytes.Length; i++)
                {
                    // Each byte becomes two uppercase hex digits, so leading zero bytes are kept
                    // in the text.
                    sb.Append(valueBytes[i].ToString("X2"));
                }
                return sb.ToString();
            }
        }

        [NotNull]
        public string AuthorityKeyId
        {
            get
            {
                CommonApi.CERT_INFO info = GetCertificateInfo();
                // Passes the extension count and pointer from CERT_INFO to CertificateExtensions
                // and returns what FindAuthorityKey yields.
                var extensions = new CertificateExtensions(info.extensionsCount, info.extensions);
                return extensions.FindAuthorityKey();
            }
        }

        [NotNull]
        public DateTime ValidTo { get { return DateTime.FromFileTime(GetCertificateInfo().notAfter); } }

        [NotNull]
        public DateTime ValidFrom { get { return DateTime.FromFileTime(GetCertificateInfo().notBefore); } }

        [NotNull]
        public byte[] Hash
        {
            get
            {
                // Property 3 is queried first with a null buffer to get its size, then copied into
                // a pinned array of that size.
                int dataSize = 0;
                if (!CommonApi.CertGetCertificateContextProperty(
                    certificate, 3, IntPtr.Zero, ref dataSize))
                    throw new Win32Exception();

                var dataArray = new byte[dataSize];
                using (PinHandle dataHandle = new PinHandle(dataArray))
                {
                    if (!CommonApi.CertGetCertificateContextProperty(
                        certificate, 3, dataHandle.GetAddress(), ref dataSize))
                        throw new Win32Exception();
                }
                return dataArray;
            }
        }

        [CanBeNull]
        public Certificate CertificateWithPrivateKey
        {
            // Returns this instance when its own context has the key property. Otherwise it
            // returns the first certificate in the default stores with the same Hash that has the
            // property, or null. Only a non-null result is cached, so a failed search is repeated
            // on the next access.
            get
            {
                if (certificateWithPrivateKey != null)
                    return certificateWithPrivateKey;
                if (HasPrivateKeyInternal())
                    certificateWithPrivateKey = this;
                else
                    certificateWithPrivateKey = FindCertificateWithPrivateKey();
                return certificateWithPrivateKey;
            }
        }

        /// <summary>
        /// The raw context is not duplicated here, and the finalizer frees it, so callers must not
        /// free it themselves.
        /// </summary>
        public IntPtr Handle { get { return certificate; } }

        private void InitializeFieldsFromX09Certificate()
        {
            var x509Certificate = new X509Certificate(Serialize());
            issuer = x509Certificate.Issuer;
            subject = x509Certificate.Subject;
        }

        /// <summary>
        /// Treats input starting with '-' as PEM: decodes it with code page 1251, strips the
        /// BEGIN/END markers and base64-decodes the rest, where whitespace such as line breaks is
        /// ignored. Invalid base64 leaves the original bytes unchanged for the native parser to
        /// handle.
        /// </summary>
        private static byte[] ConvertFromBase64IfNeed(byte[] data)
        {
            if (data.Length > 0 && data[0] == '-')
            {
                try
                {
                    string text = Encoding.GetEncoding(1251).GetString(data);
                    text = text
                        .Replace("-----BEGIN CERTIFICATE-----", "")
                        .Replace("-----END CERTIFICATE-----", "");
                    return Convert.FromBase64String(text);
                }
                catch (FormatException)
                {
                }
            }
            return data;
        }

        [NotNull]
        private static string WrapX509Value([NotNull] string value)
        {
            // Quotes the value and doubles any embedded quotes, so Ann "A" becomes "Ann ""A""".
            // This stops commas or quotes inside a name from splitting the X.500 string.
            return String.Format("\"{0}\"", value.Replace("\"", "\"\""));
        }

        private bool HasPrivateKeyInternal()
        {
            var data = 0;
            // Asks only whether property 2 exists by passing a null buffer and a size variable.
            if (CommonApi.CertGetCertificateContextProperty(certificate, 2, IntPtr.Zero, ref data))
                return true;
            // The last error is read immediately after the call, before another call can overwrite
            // it. The value -2146885628 yields false, and every other error throws.
            int lastWin32Error = Marshal.GetLastWin32Error();
            if (lastWin32Error == -2146885628)
                return false;
            throw new Win32Exception(lastWin32Error);
        }

        [CanBeNull]
        private Certificate FindCertificateWithPrivateKey()
        {
            // Scans every default store and returns the first certificate whose Hash equals this
            // one's and which itself has the key property. The using block disposes the store
            // collection on every exit path.
            using (var stores = Store.GetDefaultStores())
            {
                foreach (var store in stores)
                {
                    foreach (var certificate in store.GetCertificates())
                    {
                        if (Bytes.Compare(certificate.Hash, Hash) == 0 && certificate.HasPrivateKeyInternal())
                        {
                            return certificate;
                        }
                    }
                }
            }
            return null;
        }
    }
}
