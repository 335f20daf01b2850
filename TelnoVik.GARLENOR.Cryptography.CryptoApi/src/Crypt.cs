/*
 * Signs, verifies, encrypts and decrypts CMS messages and makes raw signatures and hashes through
 * native CryptoAPI calls, working on byte arrays or on streams. The byte-array paths describe the
 * operation in a native parameter struct and pass it to WriteToBufferWithSizeAdjustments, which
 * runs a size query and then a write and retries with a larger buffer when the output does not
 * fit. The stream paths hand a StreamCryptMessage a CryptMessageStreamAdapter and feed it input
 * through Inflate. Raw signing and hashing use a CryptoProvider, a key handle and a Hash object.
 * The sign and hash algorithms, the encryption algorithm and the provider name and type all come
 * from the CryptParameters given at construction. The SupressGui flag and the optional store list
 * are shared by all calls on an instance.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Runtime.InteropServices;
using System.Security;
using System.Windows.Forms;
using Copypasted.JetBrains.Annotations;
using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.Cryptography.CryptoApi.CryptMessages;
using TelnoVik.GARLENOR.Cryptography.PKCS;
using TelnoVik.GARLENOR.Cryptography.Utilities;

namespace TelnoVik.GARLENOR.Cryptography.CryptoApi
{
    /// <summary>
    /// Implements the byte-array, stream and raw-signature interfaces on one instance; because it
    /// derives from MarshalByRefObject it can be called across application domains by reference.
    /// </summary>
    public class Crypt : MarshalByRefObject, ICrypt, IBasicCrypt, IStreamCrypt, IRawSignCrypt
    {
        #region Нативные методы

        /// <summary>
        /// Builds a PKCS#7 signed message over content with one signer; detachedSignature true
        /// leaves content out of the output, false embeds it. Throws on a null argument, on empty
        /// content, or when no private key can be found for the certificate.
        /// </summary>
        [NotNull]
        private byte[] SignData([NotNull] byte[] content, [NotNull] Certificate signerCertificate, bool detachedSignature)
        {
            if(signerCertificate == null)
                throw new ArgumentNullException("signerCertificate");
            if(content == null)
                throw new ArgumentNullException("content");
            if(content.Length == 0)
                throw new ArgumentException("content нулевой длины", "content");
            Certificate certificate;
            try
            {
                // Reading CertificateWithPrivateKey can raise Win32Exception, which is rewrapped
                // as SignatureException; a null result means the certificate has no reachable
                // private key.
                certificate = signerCertificate.CertificateWithPrivateKey;
            }
            catch(Win32Exception ex)
            {
                throw new SignatureException(ex);
            }
            if(certificate == null)
                throw new PrivateKeyNotFoundException();
            using(var signerHandle = certificate.GetHandle())
            {
                // The signer's handle is pinned as a one-element pointer array so the message can
                // carry the signer certificate (certificatesCount is 1).
                using(var encodedParamsHandles = new PinHandle(new[] {(IntPtr) signerHandle}))
                {
                    // Content is pinned once outside both lambdas, so its address stays fixed
                    // across the size query and the real write; the finally block releases it.
                    var contentHandle = new PinHandle(content);
                    try
                    {
                        var signParameters = new Api.CRYPT_SIGN_MESSAGE_PARA();
                        signParameters.size = Marshal.SizeOf(signParameters);
                        signParameters.encoding = MSG_ENCODING_TYPE;
                        signParameters.signerCertificate = (IntPtr) signerHandle;
                        // The hash algorithm of the signature comes from SignAlgoOID, not from the
                        // certificate.
                        signParameters.hashAlgorithm.objectIdAnsiString = cryptParameters.SignAlgoOID;
                        signParameters.certificatesCount = 1;
                        signParameters.certificates = encodedParamsHandles.GetAddress();
                        // With SupressGui set, the silent-keyset flag is set in the parameters,
                        // which is meant to keep the native call from showing key-access prompts.
                        if(SupressGui)
                            signParameters.flags = CRYPT_MESSAGE_SILENT_KEYSET_FLAG;

                        // The size query gets its own copy of the struct, so anything the native
                        // call writes into it during sizing does not reach the struct used for the
                        // real write.
                        var signParametersLocal = signParameters;

                        // First call passes a null output pointer so CryptSignMessage only reports
                        // the needed length; the second call writes into the pinned buffer and
                        // updates bufferLength to the real size.
                        return WriteToBufferWithSizeAdjustments(() =>
                            {
                                int bufferLength = 0;
                                if(!Api.CryptSignMessage(ref signParametersLocal,
                                                         detachedSignature,
                                                         1,
                                                         new[] {contentHandle.GetAddress()},
                                                         new[] {content.Length},
                                                         IntPtr.Zero,
                                                         ref bufferLength))
                                    throw new SignatureException(new Win32Exception());

                                return bufferLength;
                            },
                                              (byte[] buffer, ref int bufferLength) =>
                                                  {
                                                      using(var outHandle = new PinHandle(buffer))
                                                      {
                                                          if(!Api.CryptSignMessage(ref signParameters,
                                                                                   detachedSignature,
                                                                                   1,
                                                                                   new[] {contentHandle.GetAddress()},
                                                                                   new[] {content.Length},
                                                                                   outHandle.GetAddress(),
                                                                                   ref bufferLength))
                                                              throw new SignatureException(new Win32Exception());
                                                      }
                                                  });
                    }
                    finally
                    {
                        if(contentHandle != null)
                            contentHandle.Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// Runs a native two-call pattern: getBufferLength reports a size, then writeToBuffer fills
        /// a buffer and sets bytesWritten to the bytes used. The result is trimmed to that count,
        /// and a Win32 more-data error from the write triggers a retry with twice the capacity.
        /// </summary>
        private static byte[] WriteToBufferWithSizeAdjustments([NotNull] GetBufferLength getBufferLength,
                                                               [NotNull] Win32WriteToBuffer writeToBuffer)
        {
            // Extra room over the reported size, since the first estimate may fall short of what
            // the write needs.
            const int initialReserve = 0x400;

            // Example: a reported length of 3000 gives a first buffer of 3000 + 1024 = 4024 bytes;
            // each more-data failure then doubles it to 8048, 16096 and so on.
            var capacity = getBufferLength() + initialReserve;
            while(true)
            {
                var buffer = new byte[capacity];
                // bytesWritten starts at the full capacity so the native call knows how much room
                // it has; on success it holds the bytes actually used.
                var bytesWritten = capacity;
                try
                {
                    writeToBuffer(buffer, ref bytesWritten);
                    // Trims the unused tail so callers get exactly the produced bytes.
                    Array.Resize(ref buffer, bytesWritten);
                    return buffer;
                }
                catch(CryptException ex)
                {
                    // 0xEA is the Win32 ERROR_MORE_DATA code; only a CryptException whose inner
                    // Win32Exception carries it causes a retry.
                    const int ERROR_MORE_DATA = unchecked((int) 0xea);
                    var win32 = ex.InnerException as Win32Exception;
                    // Every other failure, including a CryptException with no inner
                    // Win32Exception, is rethrown unchanged, so the loop ends either with a result
                    // or with an exception.
                    if(win32 != null && win32.NativeErrorCode == ERROR_MORE_DATA)
                        capacity *= 2;
                    else
                        throw;
                }
            }
        }

        #endregion

        #region поток

        #region вспомогательные методы

        /// <summary>
        /// Shared null check for the raw-signature and hash methods; argumentTitle becomes the
        /// ArgumentNullException parameter name.
        /// </summary>
        private static void ValidateNotNullArgument([NotNull] object argument, string argumentTitle)
        {
            if(argument == null)
                throw new ArgumentNullException(argumentTitle);
        }

        /// <summary>
        /// Rejects a null stream or one that cannot be read; the stream name is built into the
        /// message.
        /// </summary>
        private static void ValidateReadStream([NotNull] Stream stream, string streamTitle)
        {
            ValidateNotNullArgument(stream, streamTitle);
            if(!stream.CanRead)
                throw new ArgumentException("Из " + streamTitle + " нельзя читать");
        }

        /// <summary>
        /// Rejects a null stream or one that cannot be written.
        /// </summary>
        private static void ValidateWriteStream([NotNull] Stream stream, string streamTitle)
        {
            ValidateNotNullArgument(stream, streamTitle);
            if(!stream.CanWrite)
                throw new ArgumentException("В " + streamTitle + " нельзя писать");
        }

        /// <summary>
        /// Rewinds a stream only when it supports seeking; other streams are left at their current
        /// position without error.
        /// </summary>
        private static void SeekToBegin([NotNull] Stream stream)
        {
            if(stream.CanSeek)
                stream.Seek(0, SeekOrigin.Begin);
        }

        /// <summary>
        /// Same private-key lookup as in the byte-array SignData: a Win32Exception becomes
        /// SignatureException and a missing key becomes PrivateKeyNotFoundException.
        /// </summary>
        private static Certificate GetCertificateWithPrivateKey(Certificate signerCertificate)
        {
            Certificate certificate;
            try
            {
                certificate = signerCertificate.CertificateWithPrivateKey;
            }
            catch(Win32Exception ex)
            {
                throw new SignatureException(ex);
            }
            if(certificate == null)
                throw new PrivateKeyNotFoundException();
            return certificate;
        }

        /// <summary>
        /// Produces a bare signature value over whatever fillHash puts into the hash, using the
        /// certificate's private container; callers decide whether that is raw data or a prepared
        /// digest.
        /// </summary>
        private byte[] RawSign(Certificate certificate, FillHashDelegate fillHash)
        {
            // Maps the configured sign algorithm OID to a native hash algorithm id, so the hash
            // matches the one used for CMS signatures.
            int signAlgId = Utils.GetAlgIdFromOid(cryptParameters.SignAlgoOID, CommonApi.OidGroup.CRYPT_HASH_ALG_OID_GROUP_ID);

            using(var provider = CryptoProvider.InitializePrivateContainer(certificate, SupressGui))
            {
                int keySpec;
                // Holds the private key handle open while signing; keySpec reports which key slot
                // was found and is passed to CryptSignHash.
                using(AcquirePrivateKeyForSign(provider, out keySpec))
                {
                    using(var hash = Hash.CreateHash(provider, signAlgId))
                    {
                        // The hash must be fully fed before CryptSignHash, since signing finalizes
                        // it.
                        fillHash(hash);

                        // Определение размера данных
                        var signatureValueLength = 0;
                        // Size query with a null output pointer; the second call writes into a
                        // buffer of exactly that length.
                        if(!Api.CryptSignHash(hash.Handle,
                                              keySpec,
                                              null,
                                              0,
                                              IntPtr.Zero,
                                              ref signatureValueLength))
                        {
                            throw new Win32Exception();
                        }

                        // Заполнение данных
                        var signatureValue = new byte[signatureValueLength];
                        using(PinHandle signaturePin = new PinHandle(signatureValue))
                        {
                            if(!Api.CryptSignHash(hash.Handle,
                                                  keySpec,
                                                  null,
                                                  0,
                                                  signaturePin.GetAddress(),
                                                  ref signatureValueLength))
                                throw new Win32Exception();
                        }
                        // The value is returned in the reverse byte order of what CryptSignHash
                        // wrote; VerifyRawSignature reverses it back before CryptVerifySignature,
                        // so the two must stay paired.
                        Array.Reverse(signatureValue);
                        return signatureValue;
                    }
                }
            }
        }

        #endregion
        /// <summary>
        /// Supplies the stores used to find decryption keys. Stores given to the constructor are
        /// returned with a no-op disposable, so the caller's list is not closed; otherwise the
        /// default stores are opened, and the returned list itself must be disposed by the caller's
        /// using block.
        /// </summary>
        [NotNull]
        private IDisposable GetStoresHolder(out IList<Store> storesList)
        {
            if(stores != null)
            {
                storesList = stores;
                return new DummyDisposable();
            }
            var list = Store.GetDefaultStores();
            storesList = list;
            return list;
        }

        #endregion

        #region добавлялки

        /// <summary>
        /// Message encoding flag passed to every native message call, combining the X.509 and
        /// PKCS#7 ASN.1 encoding types.
        /// </summary>
        private const int MSG_ENCODING_TYPE = 0x10001;
        /// <summary>
        /// Returned when a signer index is past the last signer; the verification loops treat it as
        /// the normal end.
        /// </summary>
        private const int CRYPT_E_NO_SIGNER = unchecked((int) 0x8009200E);
        private const int NTE_BAD_SIGNATURE = unchecked((int) 0x80090006);
        private const int NTE_NO_KEY = unchecked((int) 0x8009000D);
        private const int E_FAIL = unchecked((int) 0x80004005);
        private const int CRYPT_MESSAGE_SILENT_KEYSET_FLAG = 0x40;
        private const int AT_KEYEXCHANGE = 1;
        private const int AT_SIGNATURE = 2;

        /// <summary>
        /// Checked once per process; on Windows 2000 the decrypt parameter struct is sent with a
        /// reduced size.
        /// </summary>
        private static readonly bool isWin2000 = Environment.OSVersion.Version.Major == 5 && Environment.OSVersion.Version.Minor == 0;
        /// <summary>
        /// Supplies the provider name and type, the sign algorithm OID and the encryption algorithm
        /// OID for every operation.
        /// </summary>
        private readonly CryptParameters cryptParameters;

        /// <summary>
        /// Null means the default stores are opened for each decryption call.
        /// </summary>
        private readonly DisposableList<Store> stores;

        /// <summary>
        /// Uses the default stores for decryption.
        /// </summary>
        public Crypt([NotNull] CryptParameters cryptParameters) : this(cryptParameters, null)
        {
        }

        /// <summary>
        /// Only cryptParameters is required; stores may be null. SupressGui starts false, so native
        /// prompts are allowed until the caller changes it.
        /// </summary>
        public Crypt([NotNull] CryptParameters cryptParameters, [CanBeNull] DisposableList<Store> stores)
        {
            if(cryptParameters == null)
                throw new ArgumentNullException("cryptParameters");
            this.cryptParameters = cryptParameters;
            this.stores = stores;
            SupressGui = false;
        }

        #endregion

        #region ICrypt Members

        /// <summary>
        /// Checks each signer of an attached signed message and returns their certificates in
        /// signer order; any bad signature makes the whole call throw rather than return a partial
        /// list.
        /// </summary>
        public Certificate[] VerifyAttachedSignature(byte[] content)
        {
            if(content == null)
                throw new ArgumentNullException("content");
            using(new PinHandle(content))
            {
                var parameters = new Api.CRYPT_VERIFY_MESSAGE_PARA();
                parameters.size = Marshal.SizeOf(parameters);
                parameters.encoding = MSG_ENCODING_TYPE;
                var result = new List<Certificate>();
                var signerIndex = 0;
                // Signer indexes go from 0 up until the native call reports no signer; example:
                // two signers give successes at 0 and 1 and CRYPT_E_NO_SIGNER at 2, so two
                // certificates are returned, and a message with no signers returns an empty array.
                while(true)
                {
                    IntPtr signerCertContextPtr;
                    var bufferLength = 0;
                    // A null output pointer means only the signature is checked; the embedded
                    // content is not copied out.
                    if(!Api.CryptVerifyMessageSignature(ref parameters, signerIndex, content, content.Length, IntPtr.Zero, ref bufferLength, out signerCertContextPtr))
                    {
                        var error = Marshal.GetLastWin32Error();
                        // Marshal.GetLastWin32Error is read at once after the failed call, before
                        // anything else can overwrite it.
                        if(error == CRYPT_E_NO_SIGNER)
                            break;
                        if(error == NTE_BAD_SIGNATURE)
                            throw new WrongSignaturesException();
                        throw new WrongSignaturesException(new Win32Exception(error));
                    }
                    // The native certificate context is released right after the Certificate is
                    // built from it.
                    result.Add(new Certificate(signerCertContextPtr));
                    CommonApi.CertFreeCertificateContext(signerCertContextPtr);
                    signerIndex++;
                }
                return result.ToArray();
            }
        }

        /// <summary>
        /// Delegates to SignaturesProcessor to merge several signature blobs into one.
        /// </summary>
        [NotNull]
        public byte[] JoinSignatures([NotNull] params byte[][] signatures)
        {
            return SignaturesProcessor.JoinSignatures(signatures);
        }

        /// <summary>
        /// Delegates to SignaturesProcessor to split a combined signature blob into one blob per
        /// signature.
        /// </summary>
        [NotNull]
        public byte[][] SplitSignatures([NotNull] byte[] signatures)
        {
            return SignaturesProcessor.SplitSignatures(signatures, true);
        }

        /// <summary>
        /// Encrypts content as a PKCS#7 enveloped message for all given recipients, using the
        /// configured encryption algorithm and a provider opened for this call.
        /// </summary>
        [NotNull]
        public byte[] Encrypt([NotNull] byte[] content, [NotNull] params Certificate[] recipientsCertificates)
        {
            if(content == null)
                throw new ArgumentNullException("content");
            if(recipientsCertificates == null)
                throw new ArgumentNullException("recipientsCertificates");
            // Empty recipient arrays are rejected here rather than passed to the native call.
            if(recipientsCertificates.Length == 0)
                throw new ArgumentException("recipientsCertificates не может быть пустым");
            using(var cryptoProvider = new CryptoProvider(cryptParameters.Name, cryptParameters.Type))
            {
                using(var recipientsCertificatesHandles = new DisposableList<AliveHandle>())
                {
                    var handleIntPtrs = new List<IntPtr>();
                    // Each recipient handle is kept in a disposable list so it stays open until
                    // the native calls finish; the raw pointers are collected in the same order.
                    foreach(Certificate recipientsCertificate in recipientsCertificates)
                    {
                        var handle = recipientsCertificate.GetHandle();
                        recipientsCertificatesHandles.Add(handle);
                        handleIntPtrs.Add((IntPtr) handle);
                    }
                    // The pointer array is pinned because the native struct takes its address.
                    using(var encodedParamsHandles = new PinHandle(handleIntPtrs.ToArray()))
                    {
                        var encryptionParameters = new Api.CRYPT_ENCRYPT_MESSAGE_PARA();
                        encryptionParameters.size = Marshal.SizeOf(encryptionParameters);
                        encryptionParameters.encoding = MSG_ENCODING_TYPE;
                        encryptionParameters.cryptoProvider = cryptoProvider.Handle;
                        encryptionParameters.encryptionAlgorithm.objectIdAnsiString = cryptParameters.EncryptionAlgoOID;
                        // The pinned address is read once and used by both the size query and the
                        // write.
                        var recipientsCertificatesHandlesPointer = encodedParamsHandles.GetAddress();
                        // The size query works on a copy of the parameters, the same as in
                        // SignData.
                        var encryptionParametersLocal = encryptionParameters;

                        // Content is pinned separately inside each lambda, and
                        // recipientsCertificates.Length gives the recipient count to both calls.
                        return WriteToBufferWithSizeAdjustments(
                            () =>
                                {
                                    var bytesWritten = 0;
                                    using(var contentHandle = new PinHandle(content))
                                    {
                                        if(
                                            !Api.CryptEncryptMessage(
                                                ref encryptionParametersLocal, recipientsCertificates.Length, recipientsCertificatesHandlesPointer,
                                                contentHandle.GetAddress(), content.Length, IntPtr.Zero, ref bytesWritten))
                                            throw new EncryptionException(new Win32Exception());
                                        return bytesWritten;
                                    }
                                },
                            (byte[] buffer, ref int bytesWritten) =>
                                {
                                    using(var contentHandle = new PinHandle(content))
                                    {
                                        using(var outHandle = new PinHandle(buffer))
                                        {
                                            if(
                                                !Api.CryptEncryptMessage(ref encryptionParameters, recipientsCertificates.Length,
                                                                         recipientsCertificatesHandlesPointer,
                                                                         contentHandle.GetAddress(),
                                                                         content.Length, outHandle.GetAddress(), ref bytesWritten))
                                                throw new EncryptionException(new Win32Exception());
                                        }
                                    }
                                });
                    }
                }
            }
        }

        /// <summary>
        /// Checks signer 0 of an attached signed message and returns the embedded content; the same
        /// verification runs twice, once to size the buffer and once to copy the content.
        /// </summary>
        public byte[] GetMessageFromAttachedSign(byte[] content)
        {
            if(content == null)
                throw new ArgumentNullException("content");
            var verifyParameters = new Api.CRYPT_VERIFY_MESSAGE_PARA();
            verifyParameters.size = Marshal.SizeOf(verifyParameters);
            verifyParameters.encoding = MSG_ENCODING_TYPE;
            // A verification failure in either phase throws a VerificationException with an empty
            // message and the Win32 error as inner exception.
            return
                WriteToBufferWithSizeAdjustments(
                    () =>
                        {
                            var bufferLength = 0;
                            IntPtr signerCertContextPtr;
                            if(!Api.CryptVerifyMessageSignature(ref verifyParameters, 0, content, content.Length, IntPtr.Zero,
                                                                ref bufferLength, out signerCertContextPtr))
                                throw new VerificationException("", new Win32Exception());
                            return bufferLength;
                        }, (byte[] buffer, ref int bufferLength) =>
                               {
                                   using(var outHandle = new PinHandle(buffer))
                                   {
                                       IntPtr signerCertContextPtr;
                                       if(!Api.CryptVerifyMessageSignature(ref verifyParameters, 0, content, content.Length,
                                                                           outHandle.GetAddress(), ref bufferLength,
                                                                           out signerCertContextPtr))
                                           throw new VerificationException("", new Win32Exception());
                                   }
                               });
        }

        /// <summary>
        /// Decrypts an enveloped message by letting the native call find the recipient key in the
        /// configured or default stores; throws DecryptionException when no key fits or the data is
        /// invalid.
        /// </summary>
        [NotNull]
        public byte[] Decrypt([NotNull] byte[] encryptedContent, [CanBeNull] Certificate recipientCertificate)
        {
            if(encryptedContent == null)
                throw new ArgumentNullException("encryptedContent");

            IList<Store> storesList;
            // Keeps the store list alive, and disposes it when it was opened here, until
            // decryption completes.
            using(GetStoresHolder(out storesList))
            {
                using(var storesHandles = new DisposableList<AliveHandle>())
                {
                    var handleIntPtrs = new List<IntPtr>();
                    foreach(var store in storesList)
                    {
                        var handle = store.GetHandle();
                        storesHandles.Add(handle);
                        handleIntPtrs.Add((IntPtr) handle);
                    }
                    // Store handles are pinned as a pointer array whose address and count go into
                    // the parameters.
                    using(var storesArray = new PinHandle(handleIntPtrs.ToArray()))
                    {
                        var decryptParameters = new Api.CRYPT_DECRYPT_MESSAGE_PARA
                            {
                                size = Marshal.SizeOf(typeof (Api.CRYPT_DECRYPT_MESSAGE_PARA)),
                                encoding = MSG_ENCODING_TYPE,
                                storesCount = handleIntPtrs.Count,
                                stores = storesArray.GetAddress()
                            };

                        // Silent-keyset flag as in SignData, set only when SupressGui is on.
                        if(SupressGui)
                            decryptParameters.flags = CRYPT_MESSAGE_SILENT_KEYSET_FLAG;

                        // On Windows 2000 the size field is reduced by the size of the flags
                        // field's type, so the struct is reported without that field.
                        if(isWin2000)
                            decryptParameters.size -= Marshal.SizeOf(decryptParameters.flags.GetType());

                        // Copy of the parameters for the size query; the original is used for the
                        // write.
                        var localDecryptParameters = decryptParameters;
                        return WriteToBufferWithSizeAdjustments(
                            () =>
                                {
                                    var bufferLength = 0;
                                    using(var encryptedContentHandle = new PinHandle(encryptedContent))
                                    {
                                        if(
                                            !Api.CryptDecryptMessage(
                                                ref localDecryptParameters, encryptedContentHandle.GetAddress(),
                                                encryptedContent.Length, IntPtr.Zero, ref bufferLength, IntPtr.Zero))
                                            throw new DecryptionException(new Win32Exception());
                                        return bufferLength;
                                    }
                                }, (byte[] buffer, ref int bufferLength) =>
                                       {
                                           using(var encryptedContentHandle = new PinHandle(encryptedContent))
                                           {
                                               using(var outHandle = new PinHandle(buffer))
                                               {
                                                   if(
                                                       !Api.CryptDecryptMessage(
                                                           ref decryptParameters, encryptedContentHandle.GetAddress(),
                                                           encryptedContent.Length, outHandle.GetAddress(), ref bufferLength,
                                                           IntPtr.Zero))
                                                       throw new DecryptionException(new Win32Exception());
                                               }
                                           }
                                       });
                    }
                }
            }
        }

        /// <summary>
        /// Lets the user pick a recipient certificate either from a file or from the current user's
        /// personal store. Returns null when the first dialog is not confirmed with OK.
        /// </summary>
        [CanBeNull]
        public Certificate SelectCertificate([CanBeNull] IWin32Window parentWindow, [NotNull] string description)
        {
            // The Windows dialogs need a single-threaded apartment thread; this asserts the caller
            // is on one.
            CryptUI.AssertThreadIsSTA();

            var dialog = new SelectPublicKeyDialog {Text = description};
            if(dialog.ShowDialog() == DialogResult.OK)
            {
                switch(dialog.SelectMethod)
                {
                case PublicKeySelectMethod.FromFile:
                    return CryptUI.SelectCertificateFromFile(parentWindow, description);
                case PublicKeySelectMethod.FromStore:
                    return CryptUI.SelectCertificateFromList(parentWindow, description, Store.GetCurentUserPersonalCertificates());
                default:
                    // Any select method other than file or store throws, with the method name as
                    // the message.
                    throw new Exception(dialog.SelectMethod.ToString());
                }
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Shows the certificate in the system certificate dialog; the result is whatever Display
        /// returns.
        /// </summary>
        public bool ShowCertificate(IWin32Window parentWindow, string description, Certificate certificate)
        {
            return certificate.Display(parentWindow, description);
        }

        /// <summary>
        /// Checks a detached signature message against content and returns signer certificates in
        /// signer order; same loop rules as VerifyAttachedSignature.
        /// </summary>
        [NotNull]
        public Certificate[] VerifySignatures([NotNull] byte[] content, [NotNull] byte[] signatures)
        {
            if(content == null)
                throw new ArgumentNullException("content");
            if(signatures == null)
                throw new ArgumentNullException("signatures");
            using(var contentHandle = new PinHandle(content))
            {
                var parameters = new Api.CRYPT_VERIFY_MESSAGE_PARA();
                parameters.size = Marshal.SizeOf(parameters);
                parameters.encoding = MSG_ENCODING_TYPE;
                var result = new List<Certificate>();
                var signerIndex = 0;
                while(true)
                {
                    IntPtr signerCertContextPtr;
                    // The content is supplied as a single pinned block with its length, since a
                    // detached message does not contain it.
                    if(!Api.CryptVerifyDetachedMessageSignature(ref parameters, signerIndex, signatures, signatures.Length, 1,
                                                                new[] {contentHandle.GetAddress()}, new[] {content.Length},
                                                                out signerCertContextPtr))
                    {
                        var error = Marshal.GetLastWin32Error();
                        if(error == CRYPT_E_NO_SIGNER)
                            break;
                        if(error == NTE_BAD_SIGNATURE)
                            throw new WrongSignaturesException();
                        throw new WrongSignaturesException(new Win32Exception(error));
                    }
                    result.Add(new Certificate(signerCertContextPtr));
                    CommonApi.CertFreeCertificateContext(signerCertContextPtr);
                    signerIndex++;
                }
                return result.ToArray();
            }
        }

        /// <summary>
        /// Streams a signed message with one signer from inStream to outStream; attached embeds the
        /// data, otherwise only the signature is written. originalFileName is passed to the signer
        /// info. Any failure becomes a SignatureException, and both streams are rewound afterwards
        /// when seekable.
        /// </summary>
        public void SignData(Stream inStream, Stream outStream, Certificate signerCertificate, byte[] originalFileName = null, bool attached = false)
        {
            if(inStream == null)
                throw new ArgumentNullException("inStream");
            if(outStream == null)
                throw new ArgumentNullException("outStream");
            if(signerCertificate == null)
                throw new ArgumentNullException("signerCertificate");
            // Looked up before the try, so a missing private key surfaces as
            // PrivateKeyNotFoundException and not as the general stream-signing error.
            var certificate = GetCertificateWithPrivateKey(signerCertificate);

            try
            {
                int keySpec;
                // Opens the certificate's private container; keySpec tells the signer info which
                // key slot to use.
                using(var provider = CryptoProvider.InitializePrivateContainer(certificate, true, out keySpec))
                {
                    using(var certBlobs = new Api.CertBlobs(new[] {certificate}))
                    {
                        using(var signerInfo = new Api.SignerInfo(certificate.GetCertificateContext(), provider.Handle, cryptParameters.SignAlgoOID, keySpec, originalFileName))
                        {
                            var signInfo = new CommonApi.CMSG_SIGNED_ENCODE_INFO();
                            {
                                signInfo.cbSize = Marshal.SizeOf(signInfo);
                                signInfo.cSigners = 1;
                                signInfo.rgSigners = signerInfo.Handle;
                                signInfo.cCertEncoded = certBlobs.Length;
                                signInfo.rgCertEncoded = certBlobs.Handle;
                            }

                            // Detached signing leaves the declared content length at 0.
                            var contentLength = 0;
                            if(attached)
                            {
                                var remainingLength = inStream.Length - inStream.Position;
                                // For attached signing the length is the bytes left from the
                                // current position; example: Length 5000 at Position 1000 gives
                                // 4000. Anything over int.MaxValue is declared as -1.
                                contentLength = remainingLength > int.MaxValue ? -1 : (int) remainingLength;
                            }

                            // The adapter writes encoded output to outStream; Inflate then pushes
                            // all of inStream through the message.
                            using(var cryptMessage = StreamCryptMessage.OpenToEncode(new CryptMessageStreamAdapter(outStream, contentLength), signInfo, SupressGui, attached))
                            {
                                cryptMessage.Inflate(inStream, null, false);
                            }
                        }
                    }
                }
            }
            catch(Exception ex)
            {
                throw new SignatureException("Произошла ошибка во время потокового подписывания", ex);
            }
            finally
            {
                // Runs on success and on failure, so both streams end up at their start whenever
                // they can seek.
                SeekToBegin(inStream);
                SeekToBegin(outStream);
            }
        }

        /// <summary>
        /// Streaming verification of a detached signature: the signature message and the content
        /// are decoded together and each signer is checked against the certificates the message
        /// carries. Returns the signer certificates; any failure becomes WrongSignaturesException.
        /// </summary>
        [NotNull]
        public Certificate[] VerifySignatures([NotNull] Stream contentStream, [NotNull] Stream signaturesStream)
        {
            // A zero-length stream is rejected with the same ArgumentNullException as a null one.
            // Length is read here, so both streams must support it.
            if(contentStream == null || contentStream.Length == 0)
                throw new ArgumentNullException("contentStream");
            if(signaturesStream == null || signaturesStream.Length == 0)
                throw new ArgumentNullException("signaturesStream");

            var certificates = new List<Certificate>();
            try
            {
                // No output stream is given, since only the verification result is needed, not the
                // decoded content.
                using(var result = StreamCryptMessage.OpenToDecode(new CryptMessageStreamAdapter(null, -1), SupressGui, false, null))
                {
                    // The signature message is fed before the content; the decoder sees them in
                    // that order.
                    result.Inflate(signaturesStream, null, false);
                    result.Inflate(contentStream, null, false);
                    using(var certInfos = CertInfo.GetAllSignerCertInfoParam(result.MessageHandle))
                    {
                        using(var storeHandle = Api.Store.OpenStore(result.MessageHandle))
                        {
                            // Each signer info is matched to its certificate in the message's own
                            // store before its signature is checked.
                            foreach(var certInfo in certInfos)
                            {
                                using(var signerCertContext = new Api.SignerCertContext(storeHandle.GetSubjectCertificate(certInfo.CertInfoPtr)))
                                {
                                    // VerifySignature is called before the certificate is added,
                                    // so a failing signer keeps its certificate out of the result.
                                    signerCertContext.VerifySignature(result.MessageHandle);
                                    certificates.Add(new Certificate(signerCertContext.SignerCertContextPtr));
                                }
                            }
                        }
                    }
                }
            }
            catch(Exception ex)
            {
                throw new WrongSignaturesException("Произошла ошибка во время потоковой проверки подписи", ex);
            }

            return certificates.ToArray();
        }

        /// <summary>
        /// Returns a signed message that embeds content, by calling SignData with detachedSignature
        /// false.
        /// </summary>
        [NotNull]
        public byte[] GetAttachedSignature(byte[] content, Certificate signerCertificate)
        {
            return SignData(content, signerCertificate, false);
        }

        /// <summary>
        /// Returns a detached signature without the content, by calling SignData with
        /// detachedSignature true.
        /// </summary>
        [NotNull]
        public byte[] SignData([NotNull] byte[] content, [NotNull] Certificate signerCertificate)
        {
            return SignData(content, signerCertificate, true);
        }

        #endregion

        #region IStreamCrypt Members

        /// <summary>
        /// Streams an enveloped message for the given recipients from inStream to outStream. Errors
        /// are wrapped, and both streams are rewound afterwards when seekable.
        /// </summary>
        public void Encrypt(Stream inStream, Stream outStream, params Certificate[] recipientsCertificates)
        {
            if(inStream == null)
                throw new ArgumentNullException("inStream");
            if(outStream == null)
                throw new ArgumentNullException("outStream");

            try
            {
                using(var cryptoProvider = new CryptoProvider(cryptParameters.Name, cryptParameters.Type))
                {
                    // CertInfos gathers the recipients' certificate info, whose addresses the
                    // envelope struct points to.
                    using(var recipientsCertInfos = new CertInfos(recipientsCertificates))
                    {
                        var encryptInfo = new CommonApi.CMSG_ENVELOPED_ENCODE_INFO();
                        {
                            encryptInfo.cbSize = Marshal.SizeOf(encryptInfo);
                            encryptInfo.hCryptProv = cryptoProvider.Handle;
                            encryptInfo.ContentEncryptionAlgorithm.objectIdAnsiString = cryptParameters.EncryptionAlgoOID;
                            encryptInfo.pvEncryptionAuxInfo = IntPtr.Zero;
                            encryptInfo.cRecipients = recipientsCertInfos.Length;
                            // The recipient address array is pinned here and its address is stored
                            // in the struct.
                            encryptInfo.rgpRecipients = new PinHandle(recipientsCertInfos.Adresses).GetAddress();
                        }

                        // The output length is declared as -1 for the stream encoder.
                        using(var cryptMessage = StreamCryptMessage.OpenToEncode(new CryptMessageStreamAdapter(outStream, -1), encryptInfo, SupressGui))
                        {
                            cryptMessage.Inflate(inStream, null, false);
                        }
                    }
                }
            }
            catch(Exception ex)
            {
                throw new DecryptionException("Произошла ошибка во время потокового шифрования", ex);
            }
            finally
            {
                SeekToBegin(inStream);
                SeekToBegin(outStream);
            }
        }

        /// <summary>
        /// Streams decryption from inStream to outStream using the configured or default stores.
        /// recipientCertificate and disableCertificateLookup are passed to Inflate.
        /// </summary>
        public void Decrypt(Stream inStream, Stream outStream, Certificate recipientCertificate, bool disableCertificateLookup = false)
        {
            if(inStream == null)
                throw new ArgumentNullException("inStream");
            if(outStream == null)
                throw new ArgumentNullException("outStream");

            try
            {
                IList<Store> storesList;
                using(GetStoresHolder(out storesList))
                {
                    using(var result = StreamCryptMessage.OpenToDecode(new CryptMessageStreamAdapter(outStream, -1), SupressGui, true, storesList))
                    {
                        result.Inflate(inStream, recipientCertificate, disableCertificateLookup);
                    }
                }
            }
            catch(CryptException)
            {
                // Crypt-specific errors pass through unchanged; only other exceptions are wrapped
                // in DecryptionException.
                throw;
            }
            catch(Exception ex)
            {
                throw new DecryptionException("Произошла ошибка во время потокового дешифрования", ex);
            }
            finally
            {
                SeekToBegin(inStream);
                SeekToBegin(outStream);
            }
        }

        #endregion

        #region IRawSignCrypt Members

        /// <summary>
        /// Writes a bare signature value over all of inStream's data to outStream, with no CMS
        /// wrapping, using the certificate's private key and the configured hash algorithm.
        /// </summary>
        public void RawSign([NotNull] Stream inStream, [NotNull] Stream outStream, [NotNull] Certificate signerCertificate)
        {
            ValidateReadStream(inStream, "inStream");
            ValidateWriteStream(outStream, "outStream");
            ValidateNotNullArgument(signerCertificate, "signerCertificate");
            using(new RestartStreamHelper(new[] {inStream, outStream}))
            {
                try
                {
                    var certificate = GetCertificateWithPrivateKey(signerCertificate);
                    // The hash is fed straight from the input stream.
                    var signatureValue = RawSign(certificate, hash => hash.HashData(inStream));
                    // The output is exactly the signature bytes in the reversed order produced by
                    // RawSign.
                    outStream.Write(signatureValue, 0, signatureValue.Length);
                }
                catch(Exception ex)
                {
                    throw new SignatureException("Произошла ошибка во время расчета сырой подписи", ex);
                }
            }
        }

        /// <summary>
        /// Checks a bare signature made by RawSign against data and a certificate's public key.
        /// Returns false only for a bad-signature result; every other failure is thrown as
        /// SignatureException.
        /// </summary>
        public bool VerifyRawSignature([NotNull] Stream dataStream, [NotNull] Stream signatureStream, [NotNull] Certificate certificate)
        {
            ValidateReadStream(dataStream, "dataStream");
            ValidateReadStream(signatureStream, "signatureStream");
            ValidateNotNullArgument(certificate, "certificate");
            using(new RestartStreamHelper(new[] {dataStream, signatureStream}))
            {
                try
                {
                    // The whole signature stream is read into memory in a single Read call.
                    var signatureValue = new byte[signatureStream.Length];
                    signatureStream.Read(signatureValue, 0, signatureValue.Length);
                    // Reverses back to the byte order CryptVerifySignature expects, undoing the
                    // reversal in RawSign.
                    Array.Reverse(signatureValue);

                    int signAlgId = Utils.GetAlgIdFromOid(cryptParameters.SignAlgoOID, CommonApi.OidGroup.CRYPT_HASH_ALG_OID_GROUP_ID);
                    using(var provider = new CryptoProvider(cryptParameters.Name, cryptParameters.Type))
                    {
                        using(var importedPublicKeyHandle = ImportPublicKey(provider, certificate))
                        {
                            using(var hash = Hash.CreateHash(provider, signAlgId))
                            {
                                hash.HashData(dataStream);
                                using(var signatureHandle = new PinHandle(signatureValue))
                                {
                                    // Only NTE_BAD_SIGNATURE yields false; any other native error
                                    // is thrown and then wrapped by the outer catch.
                                    if(!Api.CryptVerifySignature(hash.Handle, signatureHandle.GetAddress(), signatureValue.Length, (IntPtr) importedPublicKeyHandle, null, 0))
                                    {
                                        int lastError = Marshal.GetLastWin32Error();
                                        if(lastError == NTE_BAD_SIGNATURE)
                                            return false;
                                        throw new Win32Exception(lastError);
                                    }
                                    return true;
                                }
                            }
                        }
                    }
                }
                catch(Exception ex)
                {
                    throw new SignatureException("Произошла ошибка во время проверки сырой подписи", ex);
                }
            }
        }

        /// <summary>
        /// Builds a CMS signed message from a digest supplied in inStream instead of hashing the
        /// data here. A template message is signed first; its digest and signature are then
        /// replaced, and the result is encoded to outStream.
        /// </summary>
        public void SignHash([NotNull] Stream inStream, [NotNull] Stream outStream, [NotNull] Certificate signerCertificate)
        {
            ValidateReadStream(inStream, "inStream");
            ValidateWriteStream(outStream, "outStream");
            ValidateNotNullArgument(signerCertificate, "signerCertificate");
            var certificate = GetCertificateWithPrivateKey(signerCertificate);
            // A fixed small buffer is signed only to get a complete one-signer message whose
            // fields are then overwritten.
            var buffer = new byte[3] {5, 3, 3};
            var blank = SignData(buffer, certificate, true);

            using(new RestartStreamHelper(new[] {inStream, outStream}))
            {
                // The template is reopened as an editable message; only signer 0 is changed,
                // matching the single signer in the template.
                using(var cryptMessage = CryptMessage.OpenExisting(blank, SupressGui))
                {
                    // закодировать данные файла в Octet string и заменить блоб в SignerInfo
                    var encodedForm = Asn1Helper.EncodeAsOctetString(inStream);
                    // The input bytes, encoded as an ASN.1 octet string, become the signer's
                    // digest. This must happen before GetHashToSign, so the value signed reflects
                    // the replaced digest.
                    using(var signerInfo = cryptMessage.GetSignerInfo(0))
                    {
                        signerInfo.ChangeDigest(encodedForm);
                        cryptMessage.ReplaceSigner(signerInfo);
                    }

                    // получить готовый блоб для подписания
                    var bufferToSign = cryptMessage.GetHashToSign();

                    // подписать
                    var signedValue = RawSign(certificate, hash => hash.AddPureHashData(bufferToSign));

                    // заменить подпись в Signer
                    using(var signerInfo = cryptMessage.GetSignerInfo(0))
                    {
                        // The signer info is read again after the first replacement, and the new
                        // signature from RawSign over the prepared buffer is put in before
                        // encoding.
                        signerInfo.ChangeSignature(signedValue);
                        cryptMessage.ReplaceSigner(signerInfo);
                    }
                    var encodedMessage = cryptMessage.Encode();
                    outStream.Write(encodedMessage, 0, encodedMessage.Length);
                }
            }
        }

        /// <summary>
        /// Hashes a byte array by wrapping it in a MemoryStream and using the stream overload.
        /// </summary>
        public byte[] CalculateHash([NotNull] byte[] data)
        {
            ValidateNotNullArgument(data, "data");
            using(var stream = new MemoryStream(data))
                return CalculateHash(stream);
        }

        /// <summary>
        /// Hashes the stream's data with the hash algorithm tied to the configured sign algorithm
        /// OID and returns the hash value.
        /// </summary>
        public byte[] CalculateHash([NotNull] Stream dataStream)
        {
            ValidateReadStream(dataStream, "dataStream");
            // The same OID-to-algorithm mapping as RawSign, so this hash matches the one used for
            // raw signatures.
            var signAlgId = Utils.GetAlgIdFromOid(cryptParameters.SignAlgoOID, CommonApi.OidGroup.CRYPT_HASH_ALG_OID_GROUP_ID);
            using(new RestartStreamHelper(new[] {dataStream}))
            {
                using(var cryptoProvider = new CryptoProvider(cryptParameters.Name, cryptParameters.Type))
                {
                    using(var hash = Hash.CreateHash(cryptoProvider, signAlgId))
                    {
                        hash.HashData(dataStream);
                        return hash.GetValue();
                    }
                }
            }
        }

        #endregion

        #region вспомогательные

        /// <summary>
        /// Imports the certificate's subject public key into the given provider for verification;
        /// the returned handle is tied to that provider.
        /// </summary>
        [NotNull]
        private static AliveHandle ImportPublicKey([NotNull] CryptoProvider provider, [NotNull] Certificate certificate)
        {
            var context = certificate.GetCertificateContext();
            // The certificate context points to a native CERT_INFO, which is copied into a managed
            // struct to reach its public key info.
            var info = (CommonApi.CERT_INFO) Marshal.PtrToStructure(context.certificateInformation, typeof (CommonApi.CERT_INFO));

            var importedPublicKeyHandle = IntPtr.Zero;
            // The public key info is passed by ref from the copied struct; a failure throws
            // Win32Exception with the last native error.
            if(!Api.CryptImportPublicKeyInfo(provider.Handle, context.encoding, ref info.subjectPublicKeyInfo,
                                             ref importedPublicKeyHandle))
                throw new Win32Exception();
            return new AliveHandle(importedPublicKeyHandle, provider);
        }

        /// <summary>
        /// Gets the provider's private key for signing, trying the signature key first and then the
        /// key-exchange key; keySpec is set to the slot that was used.
        /// </summary>
        [NotNull]
        private static AliveHandle AcquirePrivateKeyForSign(CryptoProvider provider, out int keySpec)
        {
            keySpec = 0;
            try
            {
                keySpec = AT_SIGNATURE;
                return AcquirePrivateKey(provider, keySpec);
            }
            catch(Win32Exception exception)
            {
                // Error codes other than the two listed are rethrown as a new Win32Exception with
                // the same code and message; those two lead to the key-exchange attempt.
                if(exception.ErrorCode != NTE_NO_KEY && exception.ErrorCode != E_FAIL)
                {
                    throw new Win32Exception(exception.ErrorCode, exception.Message);
                }
            }
            // The second attempt is not caught here, so its failure reaches the caller.
            keySpec = AT_KEYEXCHANGE;
            return AcquirePrivateKey(provider, keySpec);
        }

        /// <summary>
        /// Gets a handle to the user key in the given slot, tied to the provider; throws
        /// Win32Exception with the last native error on failure.
        /// </summary>
        [NotNull]
        private static AliveHandle AcquirePrivateKey([NotNull] CryptoProvider provider, int keySpec)
        {
            var phPrivateKey = IntPtr.Zero;
            if(!Api.CryptGetUserKey(provider.Handle, keySpec, ref phPrivateKey))
                throw new Win32Exception();
            return new AliveHandle(phPrivateKey, provider);
        }

        /// <summary>
        /// Lets RawSign callers decide what goes into the hash: stream data, or a prepared buffer
        /// through AddPureHashData.
        /// </summary>
        private delegate void FillHashDelegate(Hash hash);

        /// <summary>
        /// First phase of WriteToBufferWithSizeAdjustments: returns the output size the native call
        /// reports.
        /// </summary>
        private delegate int GetBufferLength();

        /// <summary>
        /// Second phase: fills the buffer and sets bytesWritten to the bytes used, throwing a
        /// CryptException when the native call fails.
        /// </summary>
        private delegate void Win32WriteToBuffer(byte[] buffer, ref int bytesWritten);

        #endregion

        #region Implementation

        /// <summary>
        /// When true, message signing and decryption set the silent-keyset flag, and the stream
        /// operations pass the value to StreamCryptMessage.
        /// </summary>
        public bool SupressGui { get; set; }

        /// <summary>
        /// Returned by GetStoresHolder for stores the instance does not own, so disposing it has no
        /// effect.
        /// </summary>
        private class DummyDisposable : IDisposable
        {
            public void Dispose()
            {
            }
        }

        #endregion
    }
}
