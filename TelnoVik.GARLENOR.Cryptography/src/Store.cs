/*
 * Wraps a Windows system certificate store opened through CryptoAPI and keeps the native handle in
 * storeHandle for every later call. The constructors choose the location (current user or local
 * machine) and the access flags, then OpenStore opens the named store; Dispose or the finalizer
 * closes it. The lookup methods walk GetCertificates and compare in managed code, while adding,
 * removing and importing CRLs call the native API directly. GetDefaultStores opens a fixed set of
 * common stores at once.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using Copypasted.JetBrains.Annotations;
using File = System.IO.File;
using Path = System.IO.Path;

using TelnoVik.GARLENOR.Cryptography.CRL;
using TelnoVik.GARLENOR.Cryptography.Utilities;

namespace TelnoVik.GARLENOR.Cryptography
{
    public class Store : MarshalByRefObject, IDisposable
    {
        /// <summary>
        /// Opens the store read-only, but unlike the three-argument constructor it does not pass
        /// the open-existing flag.
        /// </summary>
        public Store([NotNull] string store, [NotNull] string name)
        {
            OpenStore(name, GetStoreLocationFlag(store) | CertStoreReadOnlyFlag);
        }

        public Store([NotNull] string store, [NotNull] string name, [NotNull] AccessMode mode)
        {
            // Both modes set the open-existing flag, so a store that does not exist makes
            // OpenStore throw.
            int flags = GetStoreLocationFlag(store) | CertStoreOpenExistingFlag;
            switch (mode)
            {
            case AccessMode.ReadOnly:
                flags |= CertStoreReadOnlyFlag;
                // ReadOnly adds its flag and then falls into the ReadWrite branch, so both modes
                // share the single OpenStore call.
                goto case AccessMode.ReadWrite;
            case AccessMode.ReadWrite:
                OpenStore(name, flags);
                break;
            default:
                throw new ArgumentException("Недопустимое значение типа AccessMode", "mode");
            }
        }

        public void Dispose()
        {
            // Finalization is suppressed afterwards so that the finalizer does not close the
            // handle a second time.
            CommonApi.CertCloseStore(storeHandle, /*Reserved must be zero*/ 0);
            GC.SuppressFinalize(this);
        }

        [NotNull]
        public Certificate GetCertificateByName([NotNull] string name)
        {
            // Several certificates may share a name. The one with the latest ValidTo wins, and
            // because the comparison is strict, a tie keeps the one enumerated first. Example: if
            // A and then B match and B expires later, B is returned.
            Certificate result = null;
            foreach(var cert in GetCertificates())
            {
                if(cert.Name == name)
                {
                    if(result == null || result.ValidTo < cert.ValidTo)
                        result = cert;
                }
            }
            if(result != null)
                return result;
            throw new KeyNotFoundException(string.Format("Не найден сертификат с именем '{0}'", name));
        }

        public Certificate GetCertificateBySerialNumber(string serialNumber)
        {
            foreach(var cert in GetCertificates())
                if(cert.SerialNumber == serialNumber)
                    return cert;
            throw new KeyNotFoundException(string.Format("Не найден сертификат с серийным номером '{0}'", serialNumber));   
        }
        
        public Certificate GetCertificateByHash(byte[] hash)
        {
            // A result of 0 from Bytes.Compare counts as equal, and the first matching certificate
            // in enumeration order is returned.
            foreach (Certificate cert in GetCertificates())
                if (Bytes.Compare(cert.Hash, hash) == 0)
                    return cert;
            throw new KeyNotFoundException(string.Format("Не найден сертификат с хешем '{0}'", hash));   
        }

        public static Certificate[] GetCurentUserPersonalCertificates()
        {
            // Opens the current user's "my" store read-only just for this enumeration and closes
            // it before the array is returned.
            using(var store = new Store("user", "my"))
            {
                return store.GetCertificates();
            }
        }

        public void ImportCRL([NotNull] byte[] crlContent)
        {
            // The import call reads from a file, so the CRL bytes are first written to a fresh
            // temporary file.
            var path = Path.GetTempFileName();
            File.WriteAllBytes(path, crlContent);
            
            CommonApi.CRYPTUI_WIZ_IMPORT_SRC_INFO importSrcInfo = default(CommonApi.CRYPTUI_WIZ_IMPORT_SRC_INFO);
            importSrcInfo.dwSize = Marshal.SizeOf(typeof(CommonApi.CRYPTUI_WIZ_IMPORT_SRC_INFO));
            importSrcInfo.dwSubjectChoice = 1; // CRYPTUI_WIZ_IMPORT_SUBJECT_FILE
            importSrcInfo.pwszFileName = path;
            importSrcInfo.pwszPassword = null;
            importSrcInfo.dwFlags = 3; // CRYPT_EXPORTABLE | CRYPT_USER_PROTECTED
            // The no-UI flag runs the wizard silently with no parent window or title, and
            // storeHandle is passed as the target store, so the CRL is imported into this store. A
            // false result turns the last Win32 error into a Win32Exception.
            if (!CommonApi.CryptUIWizImport(CryptUiWizNoUiFlag, IntPtr.Zero, IntPtr.Zero, ref importSrcInfo, storeHandle))
                throw new Win32Exception();
        }
        
        [NotNull]
        public CRLData[] GetCRLs()
        {
            var result = new List<CRLData>();
            var ptr = IntPtr.Zero;
            try
            {
                while(true)
                {
                    // Passing the previous context back lets the API release it and return the
                    // next one.
                    ptr = CommonApi.CertEnumCRLsInStore(storeHandle, ptr);
                    if(ptr == IntPtr.Zero)
                    {
                        int hr = Marshal.GetLastWin32Error();
                        if(hr == CryptE_NotFound || hr == ErrorNoMoreFiles)
                            break;
                        throw new Win32Exception(hr);
                    }
                    var ctx = new CRLData(ptr);
                    result.Add(ctx);
                }
                //не освобождаем указатель, т.к. указатель после последнего вызова будет null
            }
            catch
            {
                // Frees the current context only if one was held when the failure happened, e.g.
                // when the CRLData constructor threw.
                if(ptr != IntPtr.Zero)
                    CommonApi.CertFreeCertificateContext(ptr);
                throw;
            }
            return result.ToArray();
        }

        [NotNull]
        public Certificate[] GetCertificates()
        {
            var result = new List<Certificate>();
            var ptr = IntPtr.Zero;
            try
            {
                while (true)
                {
                    // Each call hands the previous context back to CertEnumCertificatesInStore,
                    // which releases it and returns the next one; a null return ends the walk.
                    ptr = CommonApi.CertEnumCertificatesInStore(storeHandle, ptr);
                    if (ptr == IntPtr.Zero)
                    {
                        int hr = Marshal.GetLastWin32Error();
                        // Running out of certificates shows up as CRYPT_E_NOT_FOUND or
                        // ERROR_NO_MORE_FILES; any other error code means the enumeration itself
                        // failed.
                        if (hr == CryptE_NotFound || hr == ErrorNoMoreFiles)
                            break;
                        throw new Win32Exception(hr);
                    }
                    var ctx = new Certificate(ptr);
                    result.Add(ctx);
                }
                //не освобождаем указатель, т.к. указатель после последнего вызова будет null
            }
            catch
            {
                // If a Certificate constructor throws while a context is held, that context is
                // released here before the exception is rethrown.
                if (ptr != IntPtr.Zero)
                    CommonApi.CertFreeCertificateContext(ptr);
                throw;
            }
            return result.ToArray();
        }

        public bool AddCertificate([NotNull] Certificate cert)
        {
            using (var certHandle = cert.GetHandle())
            {
                var ptr = IntPtr.Zero;
                // CERT_STORE_ADD_NEW refuses to replace a copy that is already present. That case
                // returns false instead of throwing, so the result tells whether anything was
                // added.
                if (!CommonApi.CertAddCertificateContextToStore(storeHandle, (IntPtr)certHandle, CERT_STORE_ADD_NEW, ref ptr))
                {
                    int hr = Marshal.GetLastWin32Error();
                    if (hr == CRYPT_E_EXISTS)
                        return false;
                    throw new Win32Exception(hr);
                }
            }
            return true;
        }

        public bool RemoveCertificate([NotNull] Certificate cert)
        {
            IntPtr ptr;
            // CERT_FIND_EXISTING looks up this store's own context for a certificate equal to the
            // given one. The search starts from the beginning because the previous context is
            // null.
            using (var certHandle = cert.GetHandle())
                ptr = CommonApi.CertFindCertificateInStore(storeHandle,
                                                           X509_ASN_ENCODING | PKCS_7_ASN_ENCODING,
                                                           0,
                                                           CERT_FIND_EXISTING,
                                                           (IntPtr)certHandle,
                                                           IntPtr.Zero);
            if (ptr.Equals(IntPtr.Zero))
            {
                int hr = Marshal.GetLastWin32Error();
                if (hr == CryptE_NotFound)
                    return false;
                throw new Win32Exception(hr);
            }

            // Deletion works on the context found in this store, and true is returned only after
            // the certificate has been removed.
            if (!CommonApi.CertDeleteCertificateFromStore(ptr))
                throw new Win32Exception(Marshal.GetLastWin32Error());
            return true;
        }

        public static DisposableList<Store> GetDefaultStores()
        {
            // Opens eight read-only stores: my, root, ca and addressbook, first for the user and
            // then for the machine. If any open throws, the list is disposed and the exception is
            // rethrown, so the caller never receives a partial list.
            var result = new DisposableList<Store>();
            try
            {
                result.Add(new Store("user", "my"));
                result.Add(new Store("user", "root"));
                result.Add(new Store("user", "ca"));
                result.Add(new Store("user", "addressbook"));
                result.Add(new Store("machine", "my"));
                result.Add(new Store("machine", "root"));
                result.Add(new Store("machine", "ca"));
                result.Add(new Store("machine", "addressbook"));
                return result;
            }
            catch
            {
                result.Dispose();
                throw;
            }
        }

        public AliveHandle GetHandle()
        {
            return new AliveHandle(storeHandle, this);
        }

        public enum AccessMode
        {
            ReadOnly,
            ReadWrite
        }

        private void OpenStore([NotNull] string name, int flags)
        {
            // The system-store provider takes the store name as a null-terminated UTF-16 string,
            // hence the appended "\0" and the Unicode bytes. The location bits in flags decide
            // between user and machine.
            storeHandle = CommonApi.CertOpenStore(new IntPtr(CERT_STORE_PROV_SYSTEM_W),
                                                  /*Parameter is not used*/ 0,
                                                  /*Parameter is not used*/ IntPtr.Zero,
                                                  flags,
                                                  Encoding.Unicode.GetBytes(name + "\0"));
            if(storeHandle == IntPtr.Zero)
                throw new Win32Exception();
        }

        /// <summary>
        /// Accepts exactly "user" or "machine". Any other string, including a different casing,
        /// throws.
        /// </summary>
        private static int GetStoreLocationFlag([NotNull] string storeLocation)
        {
            switch(storeLocation)
            {
            case "user":
                return CERT_SYSTEM_STORE_CURRENT_USER;
            case "machine":
                return CERT_SYSTEM_STORE_LOCAL_MACHINE;
            }
            throw new ArgumentException("Неизвестное значение параметра storeLocation", "storeLocation");
        }

        /// <summary>
        /// Does any work only when Dispose was never called, because Dispose suppresses
        /// finalization.
        /// </summary>
        ~Store()
        {
            Dispose();
        }

        private const int CertStoreOpenExistingFlag = 0x4000;
        private const int CertStoreReadOnlyFlag = 0x8000;
        private const int CryptUiWizNoUiFlag = 1;
        private const int CryptE_NotFound = unchecked((int)0x80092004);
        private const int CRYPT_E_EXISTS = unchecked((int)0x80092005);
        private const int ErrorNoMoreFiles = 18;
        private const int CERT_STORE_ADD_NEW = 1;
        private const int X509_ASN_ENCODING = 0x00000001;
        private const int PKCS_7_ASN_ENCODING = 0x00010000;
        /// <summary>
        /// CERT_COMPARE_EXISTING (13), shifted into the compare-function bits of the find type.
        /// </summary>
        private const int CERT_FIND_EXISTING = 13 << 16;
        private const int CERT_STORE_PROV_SYSTEM_W = 10;
        /// <summary>
        /// The store location values sit in the high word of the open flags, alongside the
        /// open-existing and read-only bits.
        /// </summary>
        private const int CERT_SYSTEM_STORE_CURRENT_USER = 1 << 16;
        private const int CERT_SYSTEM_STORE_LOCAL_MACHINE = 2 << 16;

        /// <summary>
        /// Set by OpenStore, used by every native call and closed by Dispose.
        /// </summary>
        private IntPtr storeHandle;
    }
}
