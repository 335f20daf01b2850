/*
 * Holds P/Invoke signatures, constants and sequential-layout structures that mirror native
 * CryptoAPI, CryptUI and certificate-store types. Callers can read pointers returned by crypt32
 * with Marshal.PtrToStructure and pass the same structures back in. Every import sets
 * SetLastError, so a parameterless Win32Exception created right after a failed call reports that
 * call's error code. Structures passed in with a leading size member need it set to Marshal.SizeOf
 * of the struct first. The class keeps no state.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace TelnoVik.GARLENOR.Cryptography
{
    /// <summary>
    /// CryptoAPI (crypt32, advapi32) and CryptUI (cryptui) declarations shared by the cryptography
    /// libraries, as the Windows SDK declares them.
    /// </summary>
    public class CommonApi
    {
        /// <summary>
        /// OR-ed with PKCS_7_ASN_ENCODING this forms 0x00010001, the combined encoding type that
        /// crypt32 certificate and message functions accept.
        /// </summary>
        public const int X509_ASN_ENCODING = 0x00000001;
        public const int PKCS_7_ASN_ENCODING = 0x00010000;
        public const int CERT_X500_NAME_STR = 3;
        /// <summary>
        /// 0xF0000000 is above int.MaxValue, so unchecked reinterprets the same bits as a negative
        /// int. Passed to CryptAcquireContext, it opens a provider with no key container and no
        /// private-key access.
        /// </summary>
        public const int CRYPT_VERIFYCONTEXT = unchecked((int)0xF0000000);

        #region crypt32.dll

        /// <summary>
        /// Parses DER certificate bytes into a new context that the caller releases with
        /// CertFreeCertificateContext; on failure it returns IntPtr.Zero.
        /// </summary>
        [DllImport("Crypt32.dll", SetLastError = true)]
        public static extern IntPtr CertCreateCertificateContext(int dwCertEncodingType, byte[] pbCertEncoded, int cbCertEncoded);

        /// <summary>
        /// Adds a reference and returns the same context pointer, so each duplicate needs its own
        /// CertFreeCertificateContext.
        /// </summary>
        [DllImport("Crypt32.dll", SetLastError = true)]
        public static extern IntPtr CertDuplicateCertificateContext(IntPtr pCertContext);

        [DllImport("Crypt32.dll", SetLastError = true)]
        public static extern bool CertFreeCertificateContext(IntPtr pCertContext);

        /// <summary>
        /// Compares the issuer and serial number of two CERT_INFO pointers. A recipient's partial
        /// info can therefore be matched against a full certificate's certificateInformation.
        /// </summary>
        [DllImport("Crypt32.dll", SetLastError = true)]
        public static extern bool CertCompareCertificate(int dwCertEncodingType, IntPtr pCertId1, IntPtr pCertId2);

        /// <summary>
        /// Encodes an X.500 string into a name blob. Call it once with pbEncoded = IntPtr.Zero to
        /// get the size in pcbEncoded, then again with a buffer of that size.
        /// </summary>
        [DllImport("Crypt32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern bool CertStrToName(int dwCertEncodingType, string pszX500, int dwStrType, IntPtr pvReserved,
                                                IntPtr pbEncoded, ref int pcbEncoded, IntPtr ppszError);

        /// <summary>
        /// Returns the number of characters including the terminator. With csz 0 it returns the
        /// size to allocate, so a result of 1 means an empty name.
        /// </summary>
        [DllImport("Crypt32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern int CertNameToStr(int dwCertEncodingType, ref CRYPT_BLOB pName, int dwStrType,
                                               StringBuilder psz, int csz);

        /// <summary>
        /// CharSet.Unicode binds the wide entry point, yet pvTypePara stays ANSI because the wide
        /// function still takes an attribute OID as a char pointer.
        /// </summary>
        [DllImport("Crypt32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern int CertGetNameString(IntPtr pCertContext, int dwType, int dwFlags,
                                                   [MarshalAs(UnmanagedType.LPStr)] string pvTypePara,
                                                   StringBuilder pszNameString, int cchNameString);

        /// <summary>
        /// The subject-issuer blob is an encoded name such as CertStrToName produces. The optional
        /// pointer members accept IntPtr.Zero, and the two SYSTEMTIME values bound the validity
        /// period.
        /// </summary>
        [DllImport("Crypt32.dll", SetLastError = true)]
        public static extern IntPtr CertCreateSelfSignCertificate(IntPtr hCryptProvOrNCryptKey, ref CRYPT_BLOB pSubjectIssuerBlob,
                                                                  int dwFlags, IntPtr pKeyProvInfo, IntPtr pSignatureAlgorithm,
                                                                  ref SYSTEMTIME pStartTime, ref SYSTEMTIME pEndTime,
                                                                  IntPtr pExtensions);

        /// <summary>
        /// With pvData = IntPtr.Zero the call returns the needed byte count in pcbData. A false
        /// result also covers a property the certificate simply lacks.
        /// </summary>
        [DllImport("Crypt32.dll", SetLastError = true)]
        public static extern bool CertGetCertificateContextProperty(IntPtr pCertContext, int dwPropId, IntPtr pvData, ref int pcbData);

        /// <summary>
        /// The two overloads differ only in pvPara, which is passed either as a managed byte array,
        /// marshaled as a pointer to its contents, or as a raw pointer. The provider argument is a
        /// pointer because it may carry a predefined integer id instead of a string.
        /// </summary>
        [DllImport("Crypt32.dll", SetLastError = true)]
        public static extern IntPtr CertOpenStore(IntPtr lpszStoreProvider, int dwEncodingType, IntPtr hCryptProv, int dwFlags,
                                                  byte[] pvPara);

        [DllImport("Crypt32.dll", SetLastError = true)]
        public static extern IntPtr CertOpenStore(IntPtr lpszStoreProvider, int dwEncodingType, IntPtr hCryptProv, int dwFlags,
                                                  IntPtr pvPara);

        [DllImport("Crypt32.dll", SetLastError = true)]
        public static extern bool CertCloseStore(IntPtr hCertStore, int dwFlags);

        /// <summary>
        /// Passing the previous context continues the walk and releases that context, so a loop
        /// must not free it itself. IntPtr.Zero comes back after the last certificate.
        /// </summary>
        [DllImport("Crypt32.dll", SetLastError = true)]
        public static extern IntPtr CertEnumCertificatesInStore(IntPtr hCertStore, IntPtr pPrevCertContext);

        /// <summary>
        /// The ref parameter always receives a new context for the added certificate, which the
        /// caller owns and must free.
        /// </summary>
        [DllImport("Crypt32.dll", SetLastError = true)]
        public static extern bool CertAddCertificateContextToStore(IntPtr hCertStore, IntPtr pCertContext, int dwAddDisposition,
                                                                   ref IntPtr ppStoreContext);

        /// <summary>
        /// As with enumeration, a non-null pPrevCertContext resumes the search after that
        /// certificate and is released by the call.
        /// </summary>
        [DllImport("Crypt32.dll", SetLastError = true)]
        public static extern IntPtr CertFindCertificateInStore(IntPtr hCertStore, int dwCertEncodingType, int dwFindFlags,
                                                               int dwFindType, IntPtr pvFindPara, IntPtr pPrevCertContext);

        /// <summary>
        /// Releases the passed context whether or not the deletion succeeds, so it must not be
        /// freed again afterwards.
        /// </summary>
        [DllImport("Crypt32.dll", SetLastError = true)]
        public static extern bool CertDeleteCertificateFromStore(IntPtr pCertContext);

        /// <summary>
        /// Looks the certificate up by the issuer and serial number in pCertId. A found context
        /// belongs to the caller, and StreamCryptMessage frees it once wrapped.
        /// </summary>
        [DllImport("Crypt32.dll", SetLastError = true)]
        public static extern IntPtr CertGetSubjectCertificateFromStore(IntPtr hCertStore, int dwCertEncodingType, IntPtr pCertId);

        /// <summary>
        /// The CRL functions follow the certificate ones. Create and duplicate return contexts that
        /// the caller frees with CertFreeCRLContext, and enumeration releases the previous context.
        /// </summary>
        [DllImport("Crypt32.dll", SetLastError = true)]
        public static extern IntPtr CertCreateCRLContext(int dwCertEncodingType, byte[] pbCrlEncoded, int cbCrlEncoded);

        [DllImport("Crypt32.dll", SetLastError = true)]
        public static extern IntPtr CertDuplicateCRLContext(IntPtr pCrlContext);

        [DllImport("Crypt32.dll", SetLastError = true)]
        public static extern bool CertFreeCRLContext(IntPtr pCrlContext);

        [DllImport("Crypt32.dll", SetLastError = true)]
        public static extern IntPtr CertEnumCRLsInStore(IntPtr hCertStore, IntPtr pPrevCrlContext);

        /// <summary>
        /// lpszStructType is marshaled as an ANSI string, so only OID-string types fit here. Decode
        /// into a null buffer first to get the size in pcbStructInfo.
        /// </summary>
        [DllImport("Crypt32.dll", SetLastError = true)]
        public static extern bool CryptDecodeObject(int dwCertEncodingType, [MarshalAs(UnmanagedType.LPStr)] string lpszStructType,
                                                    byte[] pbEncoded, int cbEncoded, int dwFlags, byte[] pvStructInfo,
                                                    ref int pcbStructInfo);

        /// <summary>
        /// Unlike decoding, the struct type here is a raw pointer, which allows the predefined
        /// integer type ids. A null pbEncoded returns the needed size.
        /// </summary>
        [DllImport("Crypt32.dll", SetLastError = true)]
        public static extern bool CryptEncodeObject(int dwCertEncodingType, IntPtr lpszStructType, IntPtr pvStructInfo,
                                                    byte[] pbEncoded, ref int pcbEncoded);

        /// <summary>
        /// Returns a pointer into a table owned by crypt32, read with PtrToStructure and never
        /// freed; IntPtr.Zero means the key is unknown.
        /// </summary>
        [DllImport("Crypt32.dll", SetLastError = true)]
        public static extern IntPtr CryptFindOIDInfo(OidKeyType dwKeyType, IntPtr pvKey, OidGroup dwGroupId);

        /// <summary>
        /// pfCallerFreeProvOrNCryptKey reports whether the returned handle is the caller's to
        /// release. bool marshals as a 4-byte Win32 BOOL.
        /// </summary>
        [DllImport("Crypt32.dll", SetLastError = true)]
        public static extern bool CryptAcquireCertificatePrivateKey(IntPtr pCert, int dwFlags, IntPtr pvParameters,
                                                                    ref IntPtr phCryptProvOrNCryptKey, ref int pdwKeySpec,
                                                                    ref bool pfCallerFreeProvOrNCryptKey);

        /// <summary>
        /// A null pszInnerContentObjID means plain data content. pStreamInfo selects streaming
        /// mode, in which encoded output arrives through the stream callback.
        /// </summary>
        [DllImport("Crypt32.dll", SetLastError = true)]
        public static extern IntPtr CryptMsgOpenToEncode(int dwMsgEncodingType, int dwFlags, int dwMsgType, IntPtr pvMsgEncodeInfo,
                                                         [MarshalAs(UnmanagedType.LPStr)] string pszInnerContentObjID,
                                                         IntPtr pStreamInfo);

        /// <summary>
        /// Both the provider and the recipient-info arguments are IntPtr.Zero in the shown callers.
        /// With stream info, decoded content is delivered through its callback.
        /// </summary>
        [DllImport("Crypt32.dll", SetLastError = true)]
        public static extern IntPtr CryptMsgOpenToDecode(int dwMsgEncodingType, int dwFlags, int dwMsgType, IntPtr hCryptProv,
                                                         IntPtr pRecipientInfo, IntPtr pStreamInfo);

        /// <summary>
        /// Uses the same size-query pattern as the other getters. The call fails for a parameter
        /// the decoder has not reached yet, which StreamCryptMessage uses to tell whether the
        /// recipients are known.
        /// </summary>
        [DllImport("Crypt32.dll", SetLastError = true)]
        public static extern bool CryptMsgGetParam(IntPtr hCryptMsg, int dwParamType, int dwIndex, IntPtr pvData, ref int pcbData);

        /// <summary>
        /// dwCtrlType picks the operation, and pvCtrlPara points at its parameter struct, such as a
        /// pinned CMSG_CTRL_DECRYPT_PARA.
        /// </summary>
        [DllImport("Crypt32.dll", SetLastError = true)]
        public static extern bool CryptMsgControl(IntPtr hCryptMsg, int dwFlags, int dwCtrlType, IntPtr pvCtrlPara);

        #endregion

        #region advapi32.dll

        /// <summary>
        /// CharSet.Unicode binds the wide entry point; the handle comes back through the out
        /// parameter only when the call returns true.
        /// </summary>
        [DllImport("Advapi32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern bool CryptAcquireContext(out IntPtr phProv, string szContainer, string szProvider, int dwProvType,
                                                      int dwFlags);

        /// <summary>
        /// Each handle from CryptAcquireContext needs exactly one release, and dwFlags must be 0.
        /// </summary>
        [DllImport("Advapi32.dll", SetLastError = true)]
        public static extern bool CryptReleaseContext(IntPtr hProv, int dwFlags);

        #endregion

        #region cryptui.dll

        /// <summary>
        /// pfPropertiesChanged reports edits made in the dialog; the struct's size member must be
        /// set before the call.
        /// </summary>
        [DllImport("Cryptui.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern bool CryptUIDlgViewCertificate(ref CRYPTUI_VIEWCERTIFICATE_STRUCT pCertViewInfo,
                                                            ref bool pfPropertiesChanged);

        /// <summary>
        /// Returns the chosen certificate context, owned by the caller, or IntPtr.Zero when the
        /// user cancels.
        /// </summary>
        [DllImport("Cryptui.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern IntPtr CryptUIDlgSelectCertificateFromStore(IntPtr hCertStore, IntPtr hwnd, string pwszTitle,
                                                                         string pwszDisplayString, int dwDontUseColumn,
                                                                         int dwFlags, IntPtr pvReserved);

        /// <summary>
        /// A null title uses the default one, and a null destination store lets the user pick where
        /// to import.
        /// </summary>
        [DllImport("Cryptui.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern bool CryptUIWizImport(int dwFlags, IntPtr hwndParent, IntPtr pwszWizardTitle,
                                                   ref CRYPTUI_WIZ_IMPORT_SRC_INFO pImportSrc, IntPtr hDestCertStore);

        #endregion

        #region Structures

        [StructLayout(LayoutKind.Sequential)]
        public struct CRYPT_BLOB
        {
            public int dataSize;
            public IntPtr data;

            /// <summary>
            /// Copies into a new managed array. With dataSize 0 the pointer is never read, so a
            /// null data pointer yields an empty array.
            /// </summary>
            public byte[] ReadBytes()
            {
                var result = new byte[dataSize];
                if(dataSize > 0)
                    Marshal.Copy(data, result, 0, dataSize);
                return result;
            }
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct CRYPT_BIT_BLOB
        {
            public int dataSize;
            public IntPtr data;
            /// <summary>
            /// Counts the padding bits in the final byte; for example, it is 0 for a key of whole
            /// bytes.
            /// </summary>
            public int unusedBits;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct CRYPT_ALGORITHM_IDENTIFIER
        {
            /// <summary>
            /// Marshaled into a managed string on read, which is the value CryptParametersDetector
            /// compares against the key OIDs.
            /// </summary>
            [MarshalAs(UnmanagedType.LPStr)]
            public string objectIdAnsiString;
            public CRYPT_BLOB parameters;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct CERT_PUBLIC_KEY_INFO
        {
            public CRYPT_ALGORITHM_IDENTIFIER algorithm;
            public CRYPT_BIT_BLOB publicKey;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct CERT_CONTEXT
        {
            public int encoding;
            public IntPtr encodedCertificate;
            public int encodedCertificateSize;
            /// <summary>
            /// Points at the decoded CERT_INFO and is valid only while the context is referenced.
            /// </summary>
            public IntPtr certificateInformation;
            public IntPtr store;
        }

        /// <summary>
        /// FILETIME members are read as one 64-bit value, the form DateTime.FromFileTime takes.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct CERT_INFO
        {
            public int version;
            public CRYPT_BLOB serialNumber;
            public CRYPT_ALGORITHM_IDENTIFIER signatureAlgorithm;
            public CRYPT_BLOB issuer;
            public long notBefore;
            public long notAfter;
            public CRYPT_BLOB subject;
            public CERT_PUBLIC_KEY_INFO subjectPublicKeyInfo;
            public CRYPT_BIT_BLOB issuerUniqueId;
            public CRYPT_BIT_BLOB subjectUniqueId;
            /// <summary>
            /// extensions points at extensionsCount contiguous CERT_EXTENSION structs; element i
            /// lies at extensions + i * Marshal.SizeOf(CERT_EXTENSION).
            /// </summary>
            public int extensionsCount;
            public IntPtr extensions;
        }

        /// <summary>
        /// The leading members of CERT_INFO, all that a message fills for a signer or recipient.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct PARTIAL_CERT_INFO
        {
            public int version;
            public CRYPT_BLOB serialNumber;
            public CRYPT_ALGORITHM_IDENTIFIER signatureAlgorithm;
            public CRYPT_BLOB issuer;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct CERT_EXTENSION
        {
            [MarshalAs(UnmanagedType.LPStr)]
            public string extensionId;
            /// <summary>
            /// A 4-byte BOOL in the native struct, which matches bool's default marshaling.
            /// </summary>
            public bool critical;
            public CRYPT_BLOB value;
        }

        /// <summary>
        /// Decoded form of the older authority key identifier extension; members absent from the
        /// extension come back with dataSize 0.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct CERT_AUTHORITY_KEY_ID_INFO
        {
            public CRYPT_BLOB keyId;
            public CRYPT_BLOB certIssuer;
            public CRYPT_BLOB certSerialNumber;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct CERT_ALT_NAME_INFO
        {
            public int altEntryCount;
            /// <summary>
            /// altEntries points at altEntryCount native alternative-name entries.
            /// </summary>
            public IntPtr altEntries;
        }

        /// <summary>
        /// The v2 form names the issuer as an alternative-name list instead of an encoded name
        /// blob.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct CERT_AUTHORITY_KEY_ID2_INFO
        {
            public CRYPT_BLOB keyId;
            public CERT_ALT_NAME_INFO authorityCertIssuer;
            public CRYPT_BLOB authorityCertSerialNumber;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct CRL_CONTEXT
        {
            public int encoding;
            public IntPtr encodedCrl;
            public int encodedCrlSize;
            /// <summary>
            /// Points at the decoded CRL_INFO; like certificateInformation, it is valid only while
            /// the context is referenced.
            /// </summary>
            public IntPtr crlInformation;
            public IntPtr store;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct CRL_INFO
        {
            public int version;
            public CRYPT_ALGORITHM_IDENTIFIER signatureAlgorithm;
            public CRYPT_BLOB issuer;
            /// <summary>
            /// thisUpdate and nextUpdate are FILETIMEs read as single long values; nextUpdate is 0
            /// when the CRL omits it.
            /// </summary>
            public long thisUpdate;
            public long nextUpdate;
            /// <summary>
            /// crlEntries holds crlEntryCount contiguous CRL_ENTRY structs, stepped by
            /// Marshal.SizeOf(CRL_ENTRY).
            /// </summary>
            public int crlEntryCount;
            public IntPtr crlEntries;
            public int extensionsCount;
            public IntPtr extensions;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct CRL_ENTRY
        {
            public CRYPT_BLOB serialNumber;
            public long revocationDate;
            public int extensionsCount;
            public IntPtr extensions;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct SYSTEMTIME
        {
            /// <summary>
            /// Components are copied without time-zone conversion, so the caller chooses local time
            /// or UTC. DayOfWeek maps directly because both count Sunday as 0; a Wednesday becomes
            /// 3.
            /// </summary>
            public SYSTEMTIME(DateTime time)
            {
                year = (short)time.Year;
                month = (short)time.Month;
                dayOfWeek = (short)time.DayOfWeek;
                day = (short)time.Day;
                hour = (short)time.Hour;
                minute = (short)time.Minute;
                second = (short)time.Second;
                milliseconds = (short)time.Millisecond;
            }

            public short year;
            public short month;
            public short dayOfWeek;
            public short day;
            public short hour;
            public short minute;
            public short second;
            public short milliseconds;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct CRYPT_OID_INFO
        {
            /// <summary>
            /// Filled by crypt32 in the returned table entry and read here, not set by the caller.
            /// </summary>
            public int cbSize;
            [MarshalAs(UnmanagedType.LPStr)]
            public string pszOID;
            [MarshalAs(UnmanagedType.LPWStr)]
            public string pwszName;
            public OidGroup dwGroupId;
            /// <summary>
            /// The union of dwValue, Algid and dwLength.
            /// </summary>
            public int AlgId;
            /// <summary>
            /// Carries group-specific extra bytes and may be empty.
            /// </summary>
            public CRYPT_BLOB ExtraInfo;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct CRYPTUI_VIEWCERTIFICATE_STRUCT
        {
            /// <summary>
            /// Must be Marshal.SizeOf of this struct. The bool members below marshal as 4-byte
            /// BOOLs to match the native layout.
            /// </summary>
            public int size;
            public IntPtr parentWindowHandle;
            public int flags;
            [MarshalAs(UnmanagedType.LPWStr)]
            public string title;
            /// <summary>
            /// certificate is a certificate context pointer; stores and propSheetPages point at
            /// native arrays of storesCount and propSheetPagesCount items.
            /// </summary>
            public IntPtr certificate;
            public IntPtr purposes;
            public int purposesCount;
            public IntPtr cryptProviderData;
            public bool cryptProviderDataTrustedUsage;
            public int signerIndex;
            public int certificateIndex;
            public bool counterSigner;
            public int counterSignerIndex;
            public int storesCount;
            public IntPtr stores;
            public int propSheetPagesCount;
            public IntPtr propSheetPages;
            public int startPage;
        }

        /// <summary>
        /// pwszFileName stands for the union of the subject members; only the file subject is used.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct CRYPTUI_WIZ_IMPORT_SRC_INFO
        {
            public int dwSize;
            /// <summary>
            /// Selects which union member is read. With a file subject, pwszFileName is the path
            /// and pwszPassword unlocks a PFX file.
            /// </summary>
            public int dwSubjectChoice;
            [MarshalAs(UnmanagedType.LPWStr)]
            public string pwszFileName;
            public int dwFlags;
            [MarshalAs(UnmanagedType.LPWStr)]
            public string pwszPassword;
        }

        /// <summary>
        /// Called by crypt32 for each output block, with fFinal set on the last call. A delegate
        /// stored in CMSG_STREAM_INFO must stay reachable while the message can call it, since a
        /// collected delegate leaves a dangling function pointer.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Winapi)]
        public delegate bool PFN_CMSG_STREAM_OUTPUT(IntPtr pvArg, IntPtr pbData, int cbData, bool fFinal);

        [StructLayout(LayoutKind.Sequential)]
        public struct CMSG_STREAM_INFO
        {
            /// <summary>
            /// The content length when it is known in advance; otherwise the indefinite-length
            /// marker.
            /// </summary>
            public int cbContent;
            public PFN_CMSG_STREAM_OUTPUT pfnStreamOutput;
            /// <summary>
            /// Passed back unchanged as the callback's first argument.
            /// </summary>
            public IntPtr pvArg;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct CMSG_ENVELOPED_ENCODE_INFO
        {
            /// <summary>
            /// cbSize decides which trailing members crypt32 reads, so it must be the full struct
            /// size for the CMS members to count. rgpRecipients, an array of CERT_INFO pointers,
            /// and rgCmsRecipients are alternatives, and only one of them is set.
            /// </summary>
            public int cbSize;
            public IntPtr hCryptProv;
            public CRYPT_ALGORITHM_IDENTIFIER ContentEncryptionAlgorithm;
            public IntPtr pvEncryptionAuxInfo;
            public int cRecipients;
            public IntPtr rgpRecipients;
            public IntPtr rgCmsRecipients;
            public int cCertEncoded;
            public IntPtr rgCertEncoded;
            public int cCrlEncoded;
            public IntPtr rgCrlEncoded;
            public int cAttrCertEncoded;
            public IntPtr rgAttrCertEncoded;
            public int cUnprotectedAttr;
            public IntPtr rgUnprotectedAttr;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct CMSG_SIGNED_ENCODE_INFO
        {
            public int cbSize;
            public int cSigners;
            /// <summary>
            /// Points at cSigners signer encode-info structs. The certificate and CRL arrays that
            /// follow are CRYPT_BLOBs of encoded items added to the message.
            /// </summary>
            public IntPtr rgSigners;
            public int cCertEncoded;
            public IntPtr rgCertEncoded;
            public int cCrlEncoded;
            public IntPtr rgCrlEncoded;
            public int cAttrCertEncoded;
            public IntPtr rgAttrCertEncoded;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct CMSG_CTRL_DECRYPT_PARA
        {
            public int cbSize;
            public IntPtr hCryptProv;
            public int dwKeySpec;
            /// <summary>
            /// Position among the message's recipients; it is the same index used when enumerating
            /// the recipient info list.
            /// </summary>
            public int dwRecipientIndex;
        }

        #endregion

        #region Enumerations

        public enum OidGroup
        {
            /// <summary>
            /// AllGroups searches every group, while the hash group limits matches to hash
            /// algorithms, for example to map a hash OID to its algorithm id.
            /// </summary>
            AllGroups = 0,
            CRYPT_HASH_ALG_OID_GROUP_ID = 1
        }

        public enum OidKeyType
        {
            /// <summary>
            /// With this key type, pvKey points to an ANSI OID string.
            /// </summary>
            Oid = 1
        }

        #endregion
    }
}
