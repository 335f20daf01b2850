using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using TelnoVik.GARLENOR.Cryptography.Utilities;

namespace TelnoVik.GARLENOR.Cryptography.CryptoApi
{
    public class Api : CommonApi
    {
        /// <summary>
        ///     Криптопровайдер может быть использован для обмена ключами.
        /// </summary>
        public const int AT_KEYEXCHANGE = 1;

        /// <summary>
        ///     Криптопровайдер может быть использован для подписи.
        /// </summary>
        public const int AT_SIGNATURE = 2;

        /// <summary>
        ///     Данные.
        /// </summary>
        public const int CMSG_DATA = 1;

        /// <summary>
        ///     Подписанный контент.
        /// </summary>
        public const int CMSG_SIGNED = 2;

        /// <summary>
        ///     Зашифрованный контент.
        /// </summary>
        public const int CMSG_ENVELOPED = 3;

        /// <summary>
        ///     Подписанный и зашифрованный контент.
        /// </summary>
        public const int CMSG_SIGNED_AND_ENVELOPED = 4;

        /// <summary>
        ///     Функция хеширования.
        /// </summary>
        public const int CMSG_HASHED = 5;

        /// <summary>
        ///     Зашифрованный с помощью ключевого обмена контент.
        /// </summary>
        public const int CMSG_ENCRYPTED = 6;

        /// <summary>
        ///     Флаг detached-сообщения.
        /// </summary>
        public const int CMSG_DETACHED_FLAG = 4;

        /// <summary>
        ///     Алгоритм шифрования 'RSA_DES_EDE3_CBC' (Secure Multipurpose Internet Mail Extension).
        /// </summary>
        public const string OID_RSA_DES_EDE3_CBC = "1.2.840.113549.3.7";

        /// <summary>
        ///     Алгоритм шифрования 'CKA_RSA_SHA1_RSA' (PKCS #11).
        /// </summary>
        public const string OID_RSA_SHA1RSA = "1.2.840.113549.1.1.5";

        /// <summary>
        ///     Алгоритм шифрования 'GOST_28147_89' (ГОСТ Р 28147-89).
        /// </summary>
        public const string OID_GOST_28147_87 = "1.2.643.2.2.21";

        /// <summary>
        ///     Алгоритм шифрования 'GOSTR3411' (ГОСТ 34.11-94).
        /// </summary>
        public const string OID_GOST_34_11_94 = "1.2.643.2.2.9";

        public const string OID_GOST_34_11_12_256 = "1.2.643.7.1.1.2.2";

        public const string OID_CAPICOM_DOCUMENT_NAME = "1.3.6.1.4.1.311.88.2.1";

        public const string OID_CP_GOST_R3410 = "1.2.643.2.2.20";

        public const string OID_CP_GOST_R3410EL = "1.2.643.2.2.19";

        public const string OID_CP_GOST_R3410_12_256 = "1.2.643.7.1.1.1.1";

        public const string OID_CP_GOST_R3410_12_512 = "1.2.643.7.1.1.1.2";

        /// <summary>
        ///     Adds contents to a cryptographic message.
        /// </summary>
        /// <param name="hCryptMsg">The cryptographic message handle.</param>
        /// <param name="pbData">Pointer to the data to be added.</param>
        /// <param name="cbData">Size, in bytes, of the data.</param>
        /// <param name="fFinal">TRUE if this is the last block of data.</param>
        /// <returns>TRUE on success. Otherwise – FALSE.</returns>
        [DllImport("Crypt32.dll", SetLastError = true)]
        public static extern bool CryptMsgUpdate(IntPtr hCryptMsg, IntPtr pbData, int cbData, bool fFinal);

        /// <summary>
        ///     Adds contents to a cryptographic message.
        /// </summary>
        /// <param name="hCryptMsg">The cryptographic message handle.</param>
        /// <param name="pbData">The data to be added.</param>
        /// <param name="cbData">Size, in bytes, of the data.</param>
        /// <param name="fFinal">TRUE if this is the last block of data.</param>
        /// <returns>TRUE on success. Otherwise – FALSE.</returns>
        [DllImport("Crypt32.dll", SetLastError = true)]
        public static extern bool CryptMsgUpdate(IntPtr hCryptMsg, [MarshalAs(UnmanagedType.LPArray)] byte[] pbData,
                                                 int cbData, bool fFinal);

        /// <summary>
        ///     Closes the cryptographic message message handle and frees the associated memory.
        /// </summary>
        /// <param name="hCryptMsg">[in] The cryptographic message message being closed.</param>
        /// <returns>TRUE on sucess. Otherwise – FALSE.</returns>
        [DllImport("Crypt32.dll", SetLastError = true)]
        public static extern bool CryptMsgClose(IntPtr hCryptMsg);

        /// <summary>
        ///     Decrypts arbitrary messages.
        /// </summary>
        [DllImport("Crypt32.dll", SetLastError = true)]
        public static extern bool CryptDecryptMessage(
            ref CRYPT_DECRYPT_MESSAGE_PARA parameters,
            IntPtr encryptedData,
            int encryptedDataSize,
            IntPtr decryptedDataBuffer,
            ref int bufferLength,
            IntPtr certificate);

        /// <summary>
        ///     Encrypts arbitrary messages for one or more recipients.
        /// </summary>
        /// <param name="parameters">[in] Pointer to a CRYPT_ENCRYPT_MESSAGE_PARA structure that has information about the cryptographic provider and the encoding types to use when encrypting the message.</param>
        /// <param name="recipientsCount">[in] Number of recipients. This parameter must be at least 1.</param>
        /// <param name="recipientsCertificates">[in]  Array of pointers to CERT_INFO structures that contain information about the subjects. The structures specify each recipient’s public key and unique Issuer and SerialNumber. This information is used to encrypt the message using each recipient’s public key and identify the recipient when the message is decrypted.
        ///  If this parameter is an empty array, the resulting hMsg can only be used to encode one inner content (this is the case only with blob encoded differently).</param>
        /// <param name="encryptingData">[in] Pointer to the clear data to be encrypted.</param>
        /// <param name="encryptingDataSize">[in] Size, in bytes, of the cleartext data to be encrypted.</param>
        /// <param name="buffer">[in, optional] Pointer to the buffer to receive the encoded and encrypted data. If this parameter is NULL, you can use the size returned in the pcbEncryptedBlob parameter to allocate memory for the BLOB.</param>
        /// <param name="encryptedDataSize">[in, out] Pointer to a DWORD value that, on input, specifies the size of the hEncryptedBlob buffer. On output, this value is updated to contain the amount of data, in bytes, copied to the buffer.
        ///  If the pEncryptedBlob member is NULL, the DWORD value receives the size, in bytes, of the buffer required to hold the encoded message hMsg (handle on encrypted message).</param>
        /// <returns>"true" on success. Otherwise – "false".</returns>
        [DllImport("Crypt32.dll", SetLastError = true)]
        public static extern bool CryptEncryptMessage(
            ref CRYPT_ENCRYPT_MESSAGE_PARA parameters,
            int recipientsCount,
            IntPtr recipientsCertificates,
            IntPtr encryptingData,
            int encryptingDataSize,
            IntPtr buffer,
            ref int encryptedDataSize);

        /// <summary>
        ///     Signs a message and optionally encrypts the message for a list of recipients.
        /// </summary>
        /// <param name="parameters">[in] A CRYPT_SIGN_MESSAGE_PARA structure that has information about the private key and certificate that should be used to sign the message.</param>
        /// <param name="detachedSignature">[in] Specifies whether to use a detached signature. Set to FALSE to place the original content in the resulting PKCS #7 message, or to TRUE to allow separate storage of the content.</param>
        /// <param name="contentsCount">[in] Number of elements in the rgpbToBeSigned array.</param>
        /// <param name="contents">[in] Pointer to an array of pointers to the message contents to be signed.</param>
        /// <param name="contentsSizes">[in] Pointer to an array of DWORDs containing the sizes of the byte arrays pointed to by rgpbToBeSigned.</param>
        /// <param name="buffer">[out] Pointer to a buffer to receive the signed message. This parameter can be NULL to compute the size of the buffer required to hold the encoded message.</param>
        /// <param name="signatureSize">
        ///     Pointer to a DWORD containing a value. On input, it contains the size of the buffer pointed to by pbSignedBlob.
        ///     After the function returns, it contains the number of bytes copied to the buffer or the size required to hold the encoded message.
        /// </param>
        /// <returns>"true" on success. Otherwise – "false".</returns>
        [DllImport("Crypt32.dll", SetLastError = true)]
        public static extern bool CryptSignMessage(
            ref CRYPT_SIGN_MESSAGE_PARA parameters,
            bool detachedSignature,
            int contentsCount,
            IntPtr[] contents,
            int[] contentsSizes,
            IntPtr buffer,
            ref int signatureSize);

        /// <summary>
        ///     Verifies the signatures for a detached PKCS #7 message.
        /// </summary>
        [DllImport("Crypt32.dll", SetLastError = true)]
        public static extern bool CryptVerifyDetachedMessageSignature(
            ref CRYPT_VERIFY_MESSAGE_PARA parameters,
            int signerIndex,
            [MarshalAs(UnmanagedType.LPArray)]
            byte[] signature,
            int signatureSize,
            int contentsCount,
            IntPtr[] contents,
            int[] contentsSizes,
            out IntPtr certificate);

        /// <summary>
        ///     Initiates the hashing of a stream of data. It creates and returns to the calling application a cryptographic hash
        ///     object.
        /// </summary>
        /// <param name="hProv">
        ///     [in] Handle of a cryptographic service provider (CSP) created by a call to
        ///     CryptAcquireContext.
        /// </param>
        /// <param name="Algid"><![CDATA[<An ALG_ID type value.]]></param>
        /// <param name="hKey">
        ///     [in] Reserved. Must be zero. (Not used in MAC algorithms. Use CryptImportKey to
        ///     implement MACs.)
        /// </param>
        /// <param name="dwFlags">[in] Currently defined is CRYPT_SECRETDIGEST. For other algorithms this must be zero..</param>
        /// <param name="phHash">
        ///     [out] Pointer to a variable that receives a handle to the new hash object. Once created,
        ///     this handle can then be passed to other CryptoAPI hash functions.
        /// </param>
        /// <returns>TRUE on success. Otherwise – FALSE.</returns>
        [DllImport("Advapi32.dll", SetLastError = true)]
        public static extern bool CryptCreateHash(
            IntPtr hProv,
            int Algid,
            IntPtr hKey,
            int dwFlags,
            ref IntPtr phHash);

        /// <summary>
        ///     Adds data to the specified hash object.
        /// </summary>
        /// <param name="hHash">
        ///     [in] Handle of the hash object.
        /// </param>
        /// <param name="pbData">
        ///     [in] Pointer to a byte buffer that contains the data to be added to the hash.
        /// </param>
        /// <param name="dwDataLen">
        ///     [in] Number of bytes in the pbData buffer.
        /// </param>
        /// <param name="dwFlags">
        ///     [in] Flags are 0 or CRYPT_USERDATA.
        /// </param>
        /// <returns>
        ///     Returns TRUE if successful or FALSE otherwise.
        /// </returns>
        [DllImport("Advapi32.dll", SetLastError = true)]
        public static extern bool CryptHashData(
            IntPtr hHash,
            IntPtr pbData,
            int dwDataLen,
            int dwFlags);

        /// <summary>
        ///     Destroys the hash object referenced by the hash parameter.
        /// </summary>
        /// <param name="hHash">[in] Handle of the hash object to be destroyed. </param>
        /// <returns>TRUE on success. Otherwise – FALSE. </returns>
        [DllImport("Advapi32.dll", SetLastError = true)]
        public static extern bool CryptDestroyHash(
            IntPtr hHash);

        /// <summary>
        ///     Retrieves data that governs the operations of a hash object.
        /// </summary>
        /// <param name="hHash">[in] Handle of the hash object on which to retrieve data.</param>
        /// <param name="dwParam">
        ///     [in] Parameter number. Different hash parameters are described in
        ///     CryptGetHashParam on MSDN.
        /// </param>
        /// <param name="pbData">[out] Pointer to a buffer that receives the parameter data.</param>
        /// <param name="pdwDataLen">
        ///     [in, out] Pointer to a DWORD value that, on input, contains the amount of data
        ///     copied to the pbData buffer. After the function returns, the DWORD value contains the number of bytes of data
        ///     copied. If the dwParam parameter is the HP_HASHVAL parameter, the DWORD value is the amount of data returned. If
        ///     the dwParam parameter is any other setting, the DWORD value is the size of the returned structure.
        ///     This must be a ULONG type value.
        /// </param>
        /// <param name="dwFlags">[in] Not defined. Set to 0.</param>
        /// <returns>Returns TRUE if successful or FALSE otherwise.</returns>
        [DllImport("Advapi32.dll", SetLastError = true)]
        public static extern bool CryptGetHashParam(
            IntPtr hHash,
            uint dwParam,
            [MarshalAs(UnmanagedType.LPArray)]
            byte[] pbData,
            ref uint pdwDataLen,
            uint dwFlags);

        /// <summary>
        ///     Customizes the operations of a hash object.
        /// </summary>
        /// <param name="hHash">[in] Handle of the hash object to be customized.</param>
        /// <param name="dwParam">
        ///     [in] Setting number. Different hash parameters are described in
        ///     CryptSetHashParam MSDN.
        /// </param>
        /// <param name="pbData">[in] Pointer to a buffer that contains the data for the parameter.</param>
        /// <param name="dwFlags">[in] Not defined. Set to 0.</param>
        /// <returns>Returns TRUE if successful or FALSE otherwise.</returns>
        [DllImport("Advapi32.dll", SetLastError = true)]
        public static extern bool CryptSetHashParam(
            IntPtr hHash,
            uint dwParam,
            [MarshalAs(UnmanagedType.LPArray)]
            byte[] pbData,
            uint dwFlags);

        /// <summary>
        ///     Creates a digital signature of the specified hash object. You can use the CryptSignHash function to sign hashed
        ///     data with a specified cryptographic service provider (CSP).
        /// </summary>
        /// <param name="hash">
        ///     [in] Handle of a hash object.
        /// </param>
        /// <param name="dwKeySpec">
        ///     [in] Private key to use for the signature.
        /// </param>
        /// <param name="sDescription">
        ///     [in]  Description of the data to be signed. This parameter can be NULL.
        /// </param>
        /// <param name="dwFlags">
        ///     [in] Set to zero or one of the following values:
        ///     CRYPT_NOHASHOID,
        ///     CRYPT_X931_FORMAT,
        ///     CRYPT_NO_SALT.
        /// </param>
        /// <param name="pbSignature">
        ///     [out] Pointer to a buffer to receive the hash data. If this parameter is NULL, the function returns an estimate of
        ///     the size needed for the buffer.
        /// </param>
        /// <param name="pdwSigLen">
        ///     [in, out] Pointer to a DWORD value that, on input, specifies the allocated size of the pbSignature buffer.
        ///     If the pbSignature member is NULL, the DWORD value receives the size, in bytes, of the buffer required to receive
        ///     the final signature.
        /// </param>
        /// <returns>Returns TRUE if successful or FALSE otherwise.</returns>
        [DllImport("Advapi32.dll", SetLastError = true)]
        public static extern bool CryptSignHash(
            IntPtr hash,
            int dwKeySpec,
            [MarshalAs(UnmanagedType.LPTStr)]
            string sDescription,
            int dwFlags,
            IntPtr pbSignature,
            ref int pdwSigLen);

        /// <summary>
        ///     Gets a handle to the user's public key exchange key or signature key.
        /// </summary>
        /// <param name="provider">[in] Handle of a cryptographic service provider (CSP).</param>
        /// <param name="keySpecification">
        ///     [in] Type of key to retrieve. The following are defined:
        ///     AT_SIGNATURE - Signature key pair
        ///     AT_KEYEXCHANGE - Public key exchange key pair
        /// </param>
        /// <param name="key">[out] Address of a variable to receive the key handle.</param>
        /// <returns>TRUE on success. Otherwise – FALSE.</returns>
        [DllImport("Advapi32.dll", SetLastError = true)]
        public static extern bool CryptGetUserKey(IntPtr provider, int keySpecification, ref IntPtr key);

        /// <summary>
        ///     Imports the public key stored in a CERT_PUBLIC_KEY_INFO structure as a CSP key.
        /// </summary>
        /// <param name="hCryptProv">[in] Handle of a cryptographic service provider (CSP).</param>
        /// <param name="dwCertEncodingType">
        ///     [in] Specifies the type encoding for the key and the CRYPT_INFO structure. It can be
        ///     set to X509_ASN_ENCODING or PKCS_7_ASN_ENCODING.
        /// </param>
        /// <param name="pInfo">[in] Pointer to a CERT_PUBLIC_KEY_INFO structure that contains the key to be imported.</param>
        /// <param name="phKey">
        ///     [out] Pointer to a variable that receives the handle of the imported key.
        /// </param>
        /// <returns>TRUE on success. Otherwise – FALSE.</returns>
        [DllImport("Crypt32.dll", SetLastError = true)]
        public static extern bool CryptImportPublicKeyInfo(
            IntPtr hCryptProv,
            int dwCertEncodingType,
            ref CERT_PUBLIC_KEY_INFO pInfo,
            ref IntPtr phKey);

        /// <summary>
        ///     Verifies the signature for a hash object.
        /// </summary>
        [DllImport("Advapi32.dll", SetLastError = true)]
        public static extern bool CryptVerifySignature(
            IntPtr hHash,
            IntPtr pbSignature,
            int dwSigLen,
            IntPtr hPubKey,
            [MarshalAs(UnmanagedType.LPTStr)]
            string sDescription,
            int dwFlags);

        /// <summary>
        ///     Verifies the signer information for a signed CMS message.
        /// </summary>
        [DllImport("Crypt32.dll", SetLastError = true)]
        public static extern bool CryptVerifyMessageSignature(
            ref CRYPT_VERIFY_MESSAGE_PARA parameters,
            int signerIndex,
            [MarshalAs(UnmanagedType.LPArray)]
            byte[] signedMessage,
            int signedMessageSize,
            IntPtr buffer,
            ref int messageSize,
            out IntPtr certificate);

        #region Nested type: CERT_ID

        /// <summary>
        /// Sequential layout keeps the choice field before the union, matching the native CERT_ID.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct CERT_ID
        {
            public int dwIdChoice;
            public CERT_ID_UNION Value;
        }

        #endregion

        #region Nested type: CERT_ID_UNION

        /// <summary>
        /// All three members overlay offset 0. Which one is valid is decided by dwIdChoice in the
        /// enclosing CERT_ID.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, CharSet = CharSet.Unicode)]
        public struct CERT_ID_UNION
        {
            [FieldOffset(0)]
            public CERT_ISSUER_SERIAL_NUMBER IssuerSerialNumber;
            [FieldOffset(0)]
            public CRYPT_BLOB KeyId;
            [FieldOffset(0)]
            public CRYPT_BLOB HashId;
        }

        #endregion

        #region Nested type: CERT_ISSUER_SERIAL_NUMBER

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct CERT_ISSUER_SERIAL_NUMBER
        {
            public CRYPT_BLOB Issuer;
            public CRYPT_BLOB SerialNumber;
        }

        #endregion

        #region Nested type: CMSG_CMS_SIGNER_INFO

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct CMSG_CMS_SIGNER_INFO
        {
            public int dwVersion;
            public CERT_ID SignerId;
            public CRYPT_ALGORITHM_IDENTIFIER HashAlgorithm;
            public CRYPT_ALGORITHM_IDENTIFIER HashEncryptionAlgorithm;
            public CRYPT_BLOB EncryptedHash;
            public CRYPT_ATTRIBUTES AuthAttrs;
            public CRYPT_ATTRIBUTES UnauthAttrs;
        }

        #endregion

        #region Nested type: CMSG_SIGNER_ENCODE_INFO

        /// <summary>
        /// The field order and types must match the native structure exactly, because it is copied
        /// with StructureToPtr and its size is passed in cbSize.
        /// </summary>
        public struct CMSG_SIGNER_ENCODE_INFO
        {
            public int cbSize;
            public IntPtr pCertInfo;

            //
            // The CryptoAPI private key should be acquired by using the CRYPT_ACQUIRE_CACHE_FLAG
            // and CRYPT_ACQUIRE_SILENT_FLAG flags.
            //
            public IntPtr hCryptProvOrhNCryptKey;
            public int dwKeySpec;
            public CRYPT_ALGORITHM_IDENTIFIER HashAlgorithm;
            /// <summary>
            /// Must stay IntPtr.Zero, which is the default here.
            /// </summary>
            public IntPtr pvHashAuxInfo; //  always NULL
            public int cAuthAttr;
            public IntPtr rgAuthAttr;
            public int cUnauthAttr;
            public IntPtr rgUnauthAttr;
            //
            // The SignerId member indicates how the signer is identified. If the dwIdChoice
            // member of the SignerId structure is set to CERT_ID_ISSUER_SERIAL_NUMBER, the certificate issuer
            // name and serial number identify the signer. If the dwIdChoice member of the SignerId structure
            // is set to CERT_ID_KEY_IDENTIFIER, the key identifier identifies the signer.
            public CERT_ID SignerId;
            public CRYPT_ALGORITHM_IDENTIFIER HashEncryptionAlgorithm;
            /// <summary>
            /// Must stay IntPtr.Zero, which is the default here.
            /// </summary>
            public IntPtr pvHashEncryptionAuxInfo; //  always NULL
        }

        #endregion

        #region Nested type: CRYPT_ATTRIBUTE

        public struct CRYPT_ATTRIBUTE
        {
            [MarshalAs(UnmanagedType.LPStr)]
            public string pszObjId;
            public uint cValue;
            /// <summary>
            /// Points to cValue consecutive CRYPT_ATTR_BLOB structures.
            /// </summary>
            public IntPtr rgValue; // PCRYPT_ATTR_BLOB
        }

        #endregion

        #region Nested type: CRYPT_ATTRIBUTES

        public struct CRYPT_ATTRIBUTES
        {
            public int cAttr;
            public IntPtr rgAttr;
        }

        #endregion

        #region Nested type: CRYPT_ATTR_BLOB

        public struct CRYPT_ATTR_BLOB
        {
            public uint cbData;
            public IntPtr pbData;
        }

        #endregion

        #region Nested type: CRYPT_DECRYPT_MESSAGE_PARA

        /// <summary>
        ///     Contains parameters used by the CryptDecryptMessage function to specify the message encoding used, the cryptographic
        ///     providers, and the certificate stores used during the decryption process.
        /// </summary>
        public struct CRYPT_DECRYPT_MESSAGE_PARA
        {
            /// <summary>
            ///     SizeOf(CRYPT_DECRYPT_MESSAGE_PARA)
            /// </summary>
            internal int size;

            /// <summary>
            ///     Encoding types currently supported: X509_ASN_ENCODING,
            ///     PKCS_7_ASN_ENCODING.
            /// </summary>
            internal int encoding;

            /// <summary>
            ///     Number of stores.
            /// </summary>
            internal int storesCount;

            /// <summary>
            ///     Certificate stores. This member can be NULL, in which case the function uses the cryptographic provider's
            ///     MY
            ///     store.
            /// </summary>
            internal IntPtr stores;

            /// <summary>
            ///     Decrypt message flags.
            /// </summary>
            internal int flags;
        }

        #endregion

        #region Nested type: CRYPT_ENCRYPT_MESSAGE_PARA

        /// <summary>
        ///     The CRYPT_ENCRYPT_MESSAGE_PARA structure contains information about the cryptographic provider and the encoding
        ///     types to
        ///     use when encrypting a message. This structure is used by the CryptEncryptMessage and CryptSignAndEncryptMessage
        ///     functions.
        /// </summary>
        public struct CRYPT_ENCRYPT_MESSAGE_PARA
        {
            /// <summary>
            ///     SizeOf(CRYPT_ENCRYPT_MESSAGE_PARA)
            /// </summary>
            internal int size;

            /// <summary>
            ///     Encoding types currently supported: X509_ASN_ENCODING,
            ///     PKCS_7_ASN_ENCODING.
            /// </summary>
            internal int encoding;

            /// <summary>
            ///     Cryptographic provider handle to use. If NULL, the default provider is used.
            /// </summary>
            internal IntPtr cryptoProvider;

            /// <summary>
            ///     Pointer to the encryption algorithms.
            /// </summary>
            internal CRYPT_ALGORITHM_IDENTIFIER encryptionAlgorithm;

            /// <summary>
            ///     Additional algorithm parameters, ignored if not present.
            /// </summary>
            internal IntPtr additionalParameters;

            /// <summary>
            ///     Encrypt message flags.
            /// </summary>
            internal int flags;

            /// <summary>
            ///     Inner content type. Normally zero and PKCS7 data OID is used.
            /// </summary>
            internal int innerContentType;
        }

        #endregion

        #region Nested type: CRYPT_SIGN_MESSAGE_PARA

        /// <summary>
        ///     The CRYPT_SIGN_MESSAGE_PARA structure contains information about the private key and certificate that should be
        ///     used to
        ///     sign the message. This structure also specifies the encoding that is used and the certificates, Certificate
        ///     Revocation Lists (CRLs), and authenticated and unauthenticated attributes that are to be included in the message.
        ///     This structure is used by the CryptSignMessage function.
        /// </summary>
        public struct CRYPT_SIGN_MESSAGE_PARA
        {
            /// <summary>
            ///     SizeOf(CRYPT_SIGN_MESSAGE_PARA)
            /// </summary>
            internal int size;

            /// <summary>
            ///     Encoding types currently supported: X509_ASN_ENCODING,
            ///     PKCS_7_ASN_ENCODING.
            /// </summary>
            internal int encoding;

            /// <summary>
            ///     Certificate structure.
            /// </summary>
            internal IntPtr signerCertificate;

            /// <summary>
            ///     Pointer to the algorithms.
            /// </summary>
            internal CRYPT_ALGORITHM_IDENTIFIER hashAlgorithm;

            /// <summary>
            ///     Additional information, ignored if not present.
            /// </summary>
            internal IntPtr hashAlgorithmAdditionalParameters;

            /// <summary>
            ///     Number of certificates in the rgpSigningCert array.
            /// </summary>
            internal int certificatesCount;

            /// <summary>
            ///     Pointer to an array of pointers to CERT_CONTEXT structures to be included in the PKCS #7 signature.
            /// </summary>
            internal IntPtr certificates;

            /// <summary>
            ///     Number of CRLs in the rgpCrl array.
            /// </summary>
            internal int revocationListsCount;

            /// <summary>
            ///     Pointer to an array of pointers to CRL_CONTEXT structures to be included in the PKCS #7 signature.
            /// </summary>
            internal IntPtr revocationLists;

            /// <summary>
            ///     Specifies the number of attributes pointed to by the rgAuthAttr member.
            /// </summary>
            internal int authenticatedAttributesCount;

            /// <summary>
            ///     Specifies a pointer to an array of authenticated attributes to be included in the PKCS #7 signature.
            /// </summary>
            internal IntPtr authenticatedAttributes;

            /// <summary>
            ///     Specifies the number of attributes pointed to by the rgUnauthAttr member.
            /// </summary>
            internal int unauthenticatedAttributesCount;

            /// <summary>
            ///     Specifies a pointer to an array of unauthenticated attributes to be included in the PKCS #7 signature.
            /// </summary>
            internal IntPtr unauthenticatedAttributes;

            /// <summary>
            ///     Sign message flags.
            /// </summary>
            internal int flags;

            /// <summary>
            ///     Inner content type. Ordinarily zero and PKCS7 data OID is used.
            /// </summary>
            internal int innerContentType;

            /// <summary>
            ///     Hash encryption algorithm.
            /// </summary>
            internal CRYPT_ALGORITHM_IDENTIFIER hashEncryptionAlgorithm;

            /// <summary>
            ///     Additional parameters of the hash encryption algorithm.
            /// </summary>
            internal IntPtr hashEncryptionAlgorithmAdditionalParameters;
        }

        #endregion

        #region Nested type: CRYPT_VERIFY_MESSAGE_PARA

        /// <summary>
        ///     The CRYPT_VERIFY_MESSAGE_PARA structure contains information used in verifying signed messages and in decrypting
        ///     enveloped messages.
        /// </summary>
        public struct CRYPT_VERIFY_MESSAGE_PARA
        {
            /// <summary>
            ///     SizeOf(CRYPT_VERIFY_MESSAGE_PARA)
            /// </summary>
            internal int size;

            /// <summary>
            ///     Encoding types currently supported: X509_ASN_ENCODING,
            ///     PKCS_7_ASN_ENCODING.
            /// </summary>
            internal int encoding;

            /// <summary>
            ///     Cryptography providers handle.
            /// </summary>
            internal IntPtr cryptoProvider;

            /// <summary>
            ///     Pointer to the GetSignerCertificateCallback function. This member can be NULL.
            /// </summary>
            internal IntPtr getSignerCertificateCallback;

            /// <summary>
            ///     Not used in this release, should be NULL.
            /// </summary>
            internal IntPtr callbackCookie;
        }

        #endregion

        #region Nested type: CertBlobs

        /// <summary>
        /// Lays out the encoded bytes of each certificate as a contiguous CRYPT_BLOB array in
        /// unmanaged memory, for APIs that take an array of certificate blobs. The blobs point into
        /// each certificate's own CERT_CONTEXT. For that reason, a live handle is held for every
        /// certificate until Dispose.
        /// </summary>
        internal class CertBlobs : IDisposable
        {
            public CertBlobs(Certificate[] certificates)
            {
                blobs = new CRYPT_BLOB[certificates.Length];
                for(int i = 0; i < certificates.Length; i++)
                {
                    // Holding the handle keeps the CERT_CONTEXT from being freed. Otherwise the
                    // encodedCertificate pointers copied below would dangle.
                    certAliveHandles.Add(certificates[i].GetHandle());
                    CERT_CONTEXT certificateContext = certificates[i].GetCertificateContext();
                    blobs[i].data = certificateContext.encodedCertificate;
                    blobs[i].dataSize = certificateContext.encodedCertificateSize;
                }

                // There is one block of Length × sizeof(CRYPT_BLOB), with element i at offset i ×
                // size. For example, on a 64-bit process with a 16-byte blob, the third entry
                // starts at base + 32.
                certBlobsPtr = Marshal.AllocHGlobal(Marshal.SizeOf(blobs[0]) * blobs.Length);
                // Копирование в неуправляемую память
                for(int i = 0; i < blobs.Length; i++)
                {
                    // The last argument is false because the memory is freshly allocated and holds
                    // no earlier structures that need freeing.
                    Marshal.StructureToPtr(blobs[i], new IntPtr(certBlobsPtr.ToInt64() + Marshal.SizeOf(blobs[i]) * i), false);
                }
            }

            #region IDisposable Members

            /// <summary>
            /// The unmanaged array is freed before the certificate handles are released. After
            /// Dispose, Handle is a dangling pointer.
            /// </summary>
            public void Dispose()
            {
                if(!certBlobsPtr.Equals(IntPtr.Zero))
                {
                    Marshal.FreeHGlobal(certBlobsPtr);
                }
                certAliveHandles.Dispose();
            }

            #endregion

            public IntPtr Handle
            {
                get { return certBlobsPtr; }
            }

            public int Length
            {
                get { return blobs.Length; }
            }

            private readonly CRYPT_BLOB[] blobs;
            private readonly IntPtr certBlobsPtr = IntPtr.Zero;
            private readonly DisposableList<AliveHandle> certAliveHandles = new DisposableList<AliveHandle>();
        }

        #endregion

        #region Nested type: CryptAttributeBlob

        /// <summary>
        ///     The CRYPT_ATTR_BLOB structure is used to specify the value of a CRYPT_ATTRIBUTE structure.
        /// </summary>
        internal class CryptAttributeBlob : IDisposable
        {
            /// <summary>
            /// Pins the caller's byte array and points a CRYPT_ATTR_BLOB at it, then pins that blob
            /// struct too. The native side sees both through Handle. The data is not copied, so
            /// changing the array before signing changes what gets signed.
            /// </summary>
            public CryptAttributeBlob(byte[] data)
            {
                pinnedData = new PinHandle(data);
                // cbData is the full array length. For example, a 12-byte name gives cbData = 12.
                var cryptAttrBlob = new CRYPT_ATTR_BLOB
                    {
                        cbData = (uint)data.Length,
                        pbData = pinnedData.GetAddress()
                    };
                pinnedCryptAttrBlob = ObjectPinner.PinStruct(cryptAttrBlob);
            }

            public IntPtr Handle
            {
                get
                {
                    return pinnedCryptAttrBlob.GetAddress();
                }
            }

            #region IDisposable Members

            public void Dispose()
            {
                if (pinnedData != null)
                    pinnedData.Dispose();
                if (pinnedCryptAttrBlob != null)
                    pinnedCryptAttrBlob.Dispose();
            }

            #endregion

            private PinHandle pinnedData;
            private readonly PinStruct<CRYPT_ATTR_BLOB> pinnedCryptAttrBlob;
        }

        #endregion

        #region Nested type: CryptAttribute

        internal class CryptAttribute : IDisposable
        {
            /// <summary>
            /// Wraps a single-valued CRYPT_ATTRIBUTE (cValue = 1) whose value is the given blob.
            /// This object does not own the blob: the caller must keep it alive longer and dispose
            /// it separately.
            /// </summary>
            public CryptAttribute(string oid, CryptAttributeBlob cryptAttributeBlob)
            {
                // pszObjId is marshalled as an ANSI string, because that is the form the native
                // structure expects for an OID.
                var st = new CRYPT_ATTRIBUTE
                    {
                        pszObjId = oid,
                        cValue = 1,
                        rgValue = cryptAttributeBlob.Handle
                    };
                pinnedCryptAttribute = ObjectPinner.PinStruct(st);
            }

            public IntPtr Handle
            {
                get
                {
                    return pinnedCryptAttribute.GetAddress();
                }
            }

            #region IDisposable Members

            /// <summary>
            ///     Освобождает ресурсы, связанные с закрепленной структурой.
            /// </summary>
            public void Dispose()
            {
                if (pinnedCryptAttribute != null)
                    pinnedCryptAttribute.Dispose();
            }

            #endregion

            // Структура закрепленная
            private readonly PinStruct<CRYPT_ATTRIBUTE> pinnedCryptAttribute;
        }

        #endregion

        #region Nested type: SignerInfo

        /// <summary>
        ///     The CMSG_SIGNER_ENCODE_INFO structure specifies the signer to be encoded into a CMSG_SIGNED_ENCODE_INFO structure.
        /// </summary>
        internal class SignerInfo : IDisposable
        {
            /// <summary>
            /// Builds one CMSG_SIGNER_ENCODE_INFO and copies it to unmanaged memory for the message
            /// encoder. The provider handle and key spec are passed through unchanged. The
            /// CERT_INFO pointer comes from certContext, so the certificate context must outlive
            /// this object.
            /// </summary>
            public SignerInfo(CERT_CONTEXT certContext, IntPtr cryptoProviderHandle, string hashAlgorithmOid,
                              int keySpec, byte[] originalFileName = null)
            {
                // cbSize is the marshalled size of the struct. The encoder uses it to tell which
                // fields are present, so it has to match the full layout declared above.
                signerInfo = new CMSG_SIGNER_ENCODE_INFO
                    {
                        cbSize = Marshal.SizeOf(signerInfo),
                        pCertInfo = certContext.certificateInformation,
                        hCryptProvOrhNCryptKey = cryptoProviderHandle,
                        dwKeySpec = keySpec
                    };
                // The hash algorithm is given only by its OID string. Its parameters blob is left
                // empty.
                signerInfo.HashAlgorithm.objectIdAnsiString = hashAlgorithmOid;
                // When a file name is given, it becomes the single authenticated attribute.
                // Without it, cAuthAttr stays 0 and rgAuthAttr stays null, so the signature
                // carries no signed attributes.
                if (originalFileName != null)
                {
                    // The blob and the attribute are kept in fields because rgAuthAttr points into
                    // their pinned memory. If either were released before signing ends, the
                    // encoder would read freed memory.
                    cryptAttributeBlob = new CryptAttributeBlob(originalFileName);
                    cryptAttribute = new CryptAttribute(OID_CAPICOM_DOCUMENT_NAME, cryptAttributeBlob);
                    signerInfo.cAuthAttr = 1;
                    signerInfo.rgAuthAttr = cryptAttribute.Handle;
                }

                // StructureToPtr copies the struct at this point. Fields changed on signerInfo
                // after this line are not seen by the native side.
                signerInfoPtr = Marshal.AllocHGlobal(Marshal.SizeOf(signerInfo));
                Marshal.StructureToPtr(signerInfo, signerInfoPtr, false);
            }

            public IntPtr Handle
            {
                get { return signerInfoPtr; }
            }

            #region IDisposable Members

            /// <summary>
            /// Frees the unmanaged copy, then the attribute, then the blob it points at. Only call
            /// this after the message that uses Handle has been encoded.
            /// </summary>
            public void Dispose()
            {
                if (!signerInfoPtr.Equals(IntPtr.Zero))
                    Marshal.FreeHGlobal(signerInfoPtr);
                if (cryptAttribute != null)
                    cryptAttribute.Dispose();
                if (cryptAttributeBlob != null)
                    cryptAttributeBlob.Dispose();
            }

            #endregion

            private readonly CMSG_SIGNER_ENCODE_INFO signerInfo;
            private readonly CryptAttributeBlob cryptAttributeBlob;
            private readonly CryptAttribute cryptAttribute;
            private readonly IntPtr signerInfoPtr = IntPtr.Zero;
        }

        #endregion

        #region Nested type: Store

        /// <summary>
        /// Owns a certificate store handle opened on a message, and closes it in Dispose. The
        /// constructor is private, so instances come only from OpenStore, which never returns a
        /// store with a null handle.
        /// </summary>
        internal class Store : IDisposable
        {
            private Store(IntPtr storePtr)
            {
                this.storePtr = storePtr;
            }

            #region IDisposable Members

            /// <summary>
            /// Closes the store with flags 0. Contexts already taken from it stay valid until each
            /// is freed on its own.
            /// </summary>
            public void Dispose()
            {
                if (!storePtr.Equals(IntPtr.Zero))
                {
                    CertCloseStore(storePtr, 0);
                }
            }

            #endregion

            /// <summary>
            /// Opens a store over the certificates carried inside the given message. The message
            /// handle must stay open while the store is in use.
            /// </summary>
            public static Store OpenStore(IntPtr cryptMessagePtr)
            {
                // The provider type, the encoding-type value and the message handle are passed
                // straight to CertOpenStore. Keep the encoding value the same as the one used in
                // GetSubjectCertificate.
                IntPtr storePtr = CertOpenStore(new IntPtr(1), 65537, IntPtr.Zero, 0, cryptMessagePtr);
                if (storePtr.Equals(IntPtr.Zero))
                    throw new CryptographicException("CertOpenStore error #" + Marshal.GetLastWin32Error(),
                                                     new Win32Exception(Marshal.GetLastWin32Error()));
                return new Store(storePtr);
            }

            #region Возвращает сертификат

            /// <summary>
            /// Finds the certificate matching a signer's CERT_INFO. The returned context belongs to
            /// the caller, who should wrap it in SignerCertContext so it is freed. If nothing is
            /// found, a CryptographicException is thrown instead of returning null.
            /// </summary>
            public IntPtr GetSubjectCertificate(IntPtr signerCertInfo)
            {
                IntPtr certContextPtr = CertGetSubjectCertificateFromStore(storePtr,
                                                                           65537,
                                                                           signerCertInfo);
                if (certContextPtr.Equals(IntPtr.Zero))
                    throw new CryptographicException(
                        "CertGetSubjectCertificateFromStore error #" + Marshal.GetLastWin32Error(),
                        new Win32Exception(Marshal.GetLastWin32Error()));
                return certContextPtr;
            }

            #endregion

            public IntPtr StorePtr
            {
                get { return storePtr; }
            }

            private IntPtr storePtr;
        }

        #endregion

        #region Nested type: SignerCertContext

        internal class SignerCertContext : IDisposable
        {
            /// <summary>
            /// Takes ownership of a certificate context pointer that has already been obtained, and
            /// Dispose releases it with CertFreeCertificateContext. Do not pass a pointer that
            /// another object will also free, or the context is released twice.
            /// </summary>
            public SignerCertContext(IntPtr pSignerCertContext)
            {
                this.pSignerCertContext = pSignerCertContext;
            }

            #region IDisposable Members

            public void Dispose()
            {
                if (!pSignerCertContext.Equals(IntPtr.Zero))
                    CertFreeCertificateContext(pSignerCertContext);
            }

            #endregion

            public IntPtr SignerCertContextPtr
            {
                get
                {
                    return pSignerCertContext;
                }
            }

            #region Верификация подписи

            /// <summary>
            /// Asks the message handle to check its signature against the CERT_INFO of this signer
            /// certificate. The pointer is read from the native CERT_CONTEXT each time, so the
            /// context must stay alive for the whole call. A failed check is reported as a
            /// CryptographicException with the Win32 error code, not as a false return value.
            /// </summary>
            public void VerifySignature(IntPtr cryptMessagePtr)
            {
                // CERT_CONTEXT is copied into a managed struct only to read its
                // certificateInformation pointer. That pointer still refers to memory owned by the
                // native context.
                var certContext = (CERT_CONTEXT)Marshal.PtrToStructure(pSignerCertContext, typeof(CERT_CONTEXT));
                if (!CryptMsgControl(cryptMessagePtr, 0, 1, certContext.certificateInformation))
                    throw new CryptographicException("CryptMsgControl error #" + Marshal.GetLastWin32Error(),
                                                     new Win32Exception(Marshal.GetLastWin32Error()));
            }

            #endregion

            private IntPtr pSignerCertContext;
        }

        #endregion
    }
}
