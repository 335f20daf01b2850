/*
 * Stand-in for the Windows CryptoAPI (crypt32.dll, advapi32.dll, cryptui.dll) with the
 * CryptoPro GOST provider behind it: the structures and constants of the Windows SDK's
 * wincrypt.h/cryptuiapi.h that the stand-in's functions take and return, laid out as Windows
 * lays them out, and the stand-in's shared internals (OpenSSL, with GOST from the gost engine).
 */
#ifndef CRYPTOAPI_STANDIN_H
#define CRYPTOAPI_STANDIN_H

#include <stdint.h>
#include <stddef.h>
#include <errno.h>
#include <openssl/evp.h>
#include <openssl/x509.h>

#define WINAPI __attribute__((visibility("default")))

typedef int BOOL;
typedef uint32_t DWORD;
typedef uint8_t BYTE;
typedef uint16_t WCHAR;
typedef uintptr_t HCRYPTPROV;
typedef uintptr_t HCRYPTHASH;
typedef uintptr_t HCRYPTKEY;
typedef void *HCERTSTORE;
typedef void *HCRYPTMSG;

typedef struct { DWORD cbData; BYTE *pbData; } CRYPT_BLOB;
typedef struct { DWORD cbData; BYTE *pbData; DWORD cUnusedBits; } CRYPT_BIT_BLOB;
typedef struct { char *pszObjId; CRYPT_BLOB Parameters; } CRYPT_ALGORITHM_IDENTIFIER;
typedef struct { CRYPT_ALGORITHM_IDENTIFIER Algorithm; CRYPT_BIT_BLOB PublicKey; } CERT_PUBLIC_KEY_INFO;
typedef struct { DWORD dwLowDateTime; DWORD dwHighDateTime; } FILETIME;
typedef struct { char *pszObjId; BOOL fCritical; CRYPT_BLOB Value; } CERT_EXTENSION;
typedef struct {
	DWORD dwVersion;
	CRYPT_BLOB SerialNumber;
	CRYPT_ALGORITHM_IDENTIFIER SignatureAlgorithm;
	CRYPT_BLOB Issuer;
	FILETIME NotBefore;
	FILETIME NotAfter;
	CRYPT_BLOB Subject;
	CERT_PUBLIC_KEY_INFO SubjectPublicKeyInfo;
	CRYPT_BIT_BLOB IssuerUniqueId;
	CRYPT_BIT_BLOB SubjectUniqueId;
	DWORD cExtension;
	CERT_EXTENSION *rgExtension;
} CERT_INFO;
typedef struct {
	DWORD dwCertEncodingType;
	BYTE *pbCertEncoded;
	DWORD cbCertEncoded;
	CERT_INFO *pCertInfo;
	HCERTSTORE hCertStore;
} CERT_CONTEXT;
typedef struct {
	DWORD dwCertEncodingType;
	BYTE *pbCrlEncoded;
	DWORD cbCrlEncoded;
	void *pCrlInfo;
	HCERTSTORE hCertStore;
} CRL_CONTEXT;
typedef struct { char *pszObjId; DWORD cValue; CRYPT_BLOB *rgValue; } CRYPT_ATTRIBUTE;
typedef struct { DWORD cAttr; CRYPT_ATTRIBUTE *rgAttr; } CRYPT_ATTRIBUTES;
typedef struct { CRYPT_BLOB Issuer; CRYPT_BLOB SerialNumber; } CERT_ISSUER_SERIAL_NUMBER;
typedef struct {
	DWORD dwIdChoice;
	union { CERT_ISSUER_SERIAL_NUMBER IssuerSerialNumber; CRYPT_BLOB KeyId; CRYPT_BLOB HashId; } u;
} CERT_ID;

typedef BOOL (*PFN_CMSG_STREAM_OUTPUT)(const void *pvArg, BYTE *pbData, DWORD cbData, BOOL fFinal);
typedef struct { DWORD cbContent; PFN_CMSG_STREAM_OUTPUT pfnStreamOutput; void *pvArg; } CMSG_STREAM_INFO;

typedef struct {
	DWORD cbSize;
	CERT_INFO *pCertInfo;
	HCRYPTPROV hCryptProv;
	DWORD dwKeySpec;
	CRYPT_ALGORITHM_IDENTIFIER HashAlgorithm;
	void *pvHashAuxInfo;
	DWORD cAuthAttr;
	CRYPT_ATTRIBUTE *rgAuthAttr;
	DWORD cUnauthAttr;
	CRYPT_ATTRIBUTE *rgUnauthAttr;
} CMSG_SIGNER_ENCODE_INFO;
typedef struct {
	DWORD cbSize;
	DWORD cSigners;
	CMSG_SIGNER_ENCODE_INFO *rgSigners;
	DWORD cCertEncoded;
	CRYPT_BLOB *rgCertEncoded;
	DWORD cCrlEncoded;
	CRYPT_BLOB *rgCrlEncoded;
} CMSG_SIGNED_ENCODE_INFO;
typedef struct {
	DWORD cbSize;
	HCRYPTPROV hCryptProv;
	CRYPT_ALGORITHM_IDENTIFIER ContentEncryptionAlgorithm;
	void *pvEncryptionAuxInfo;
	DWORD cRecipients;
	CERT_INFO **rgpRecipients;
} CMSG_ENVELOPED_ENCODE_INFO;
typedef struct { DWORD cbSize; HCRYPTPROV hCryptProv; DWORD dwKeySpec; DWORD dwRecipientIndex; } CMSG_CTRL_DECRYPT_PARA;
typedef struct {
	DWORD dwVersion;
	CERT_ID SignerId;
	CRYPT_ALGORITHM_IDENTIFIER HashAlgorithm;
	CRYPT_ALGORITHM_IDENTIFIER HashEncryptionAlgorithm;
	CRYPT_BLOB EncryptedHash;
	CRYPT_ATTRIBUTES AuthAttrs;
	CRYPT_ATTRIBUTES UnauthAttrs;
} CMSG_CMS_SIGNER_INFO;

typedef struct {
	DWORD cbSize;
	DWORD dwMsgEncodingType;
	const CERT_CONTEXT *pSigningCert;
	CRYPT_ALGORITHM_IDENTIFIER HashAlgorithm;
	void *pvHashAuxInfo;
	DWORD cMsgCert;
	const CERT_CONTEXT **rgpMsgCert;
	DWORD cMsgCrl;
	const CRL_CONTEXT **rgpMsgCrl;
	DWORD cAuthAttr;
	CRYPT_ATTRIBUTE *rgAuthAttr;
	DWORD cUnauthAttr;
	CRYPT_ATTRIBUTE *rgUnauthAttr;
	DWORD dwFlags;
	DWORD dwInnerContentType;
} CRYPT_SIGN_MESSAGE_PARA;
typedef struct { DWORD cbSize; DWORD dwMsgAndCertEncodingType; HCRYPTPROV hCryptProv; void *pfnGetSignerCertificate; void *pvGetArg; } CRYPT_VERIFY_MESSAGE_PARA;
typedef struct {
	DWORD cbSize;
	DWORD dwMsgEncodingType;
	HCRYPTPROV hCryptProv;
	CRYPT_ALGORITHM_IDENTIFIER ContentEncryptionAlgorithm;
	void *pvEncryptionAuxInfo;
	DWORD dwFlags;
	DWORD dwInnerContentType;
} CRYPT_ENCRYPT_MESSAGE_PARA;
typedef struct { DWORD cbSize; DWORD dwMsgAndCertEncodingType; DWORD cCertStore; HCERTSTORE *rghCertStore; DWORD dwFlags; } CRYPT_DECRYPT_MESSAGE_PARA;

typedef struct {
	DWORD cbSize;
	const char *pszOID;
	const WCHAR *pwszName;
	DWORD dwGroupId;
	DWORD Algid;
	CRYPT_BLOB ExtraInfo;
} CRYPT_OID_INFO;

/* Windows error codes, handed back through errno (Mono reads errno as the last Win32 error). */
#define ERROR_INVALID_HANDLE 6
#define ERROR_NO_MORE_FILES 18
#define ERROR_INVALID_PARAMETER 87
#define ERROR_MORE_DATA 234
#define ERROR_CANCELLED 1223
#define E_FAIL ((int)0x80004005)
#define NTE_BAD_SIGNATURE ((int)0x80090006)
#define NTE_BAD_ALGID ((int)0x80090008)
#define NTE_NO_KEY ((int)0x8009000D)
#define NTE_BAD_KEYSET ((int)0x80090016)
#define NTE_BAD_DATA ((int)0x80090005)
#define CRYPT_E_NOT_FOUND ((int)0x80092004)
#define CRYPT_E_EXISTS ((int)0x80092005)
#define CRYPT_E_NO_SIGNER ((int)0x8009200E)
#define CRYPT_E_NO_DECRYPT_CERT ((int)0x8009200C)
#define CRYPT_E_INVALID_MSG_TYPE ((int)0x80091004)
#define CRYPT_E_STREAM_INSUFFICIENT_DATA ((int)0x80091011)
#define CRYPT_E_UNEXPECTED_MSG_TYPE ((int)0x8009100A)
#define CRYPT_E_ASN1_BADTAG ((int)0x8009310B)
#define CRYPT_E_BAD_ENCODE ((int)0x80092002)
#define CRYPT_E_NO_KEY_PROPERTY ((int)0x8009200B)
#define CRYPT_E_INVALID_X500_STRING_VALUE ((int)0x80092021)
#define CRYPT_E_INVALID_INDEX ((int)0x80091008)

#define FAIL(code) do { errno = (code); return 0; } while(0)

/* Internal certificate context: the Windows CERT_CONTEXT comes first. */
typedef struct cert_ctx {
	CERT_CONTEXT pub;
	CERT_INFO info;
	int refs;
	X509 *x509;
	char *key_path;          /* PEM private key beside the certificate in its store folder */
	char *file_path;         /* the certificate's file in a store folder */
	EVP_PKEY *mem_key;       /* the key of a certificate made here, kept in memory */
	struct cert_ctx *next_live;
	struct cert_ctx *prev_live;
} cert_ctx;

/* Certificate store: a folder of certificates and keys, a memory store or a message's certificates. */
typedef struct store {
	int magic;
	char *dir;               /* NULL for memory and message stores */
	int readonly;
	int count, cap;
	cert_ctx **certs;
	int refs;
	int ncrls;
	const CRL_CONTEXT **crls;
} store;

/* Crypto provider handle: a verify context or a certificate's private key. */
typedef struct prov {
	int magic;
	EVP_PKEY *key;           /* private key, or NULL for a verify context */
	X509 *cert;
} prov;

void standin_init(void);
cert_ctx *cert_from_der(const BYTE *der, DWORD len);
cert_ctx *cert_from_x509(X509 *x);
cert_ctx *cert_ref(cert_ctx *c);
void cert_unref(cert_ctx *c);
cert_ctx *cert_find_live(const CERT_INFO *info);
int cert_info_matches(const CERT_INFO *a, const CERT_INFO *b);
EVP_PKEY *cert_load_key(cert_ctx *c);
store *store_new(const char *dir, int readonly);
void store_add(store *s, cert_ctx *c);
const char *standin_dir(void);
const EVP_MD *md_by_oid(const char *oid);
const EVP_CIPHER *cipher_by_oid(const char *oid);
int blob_out(const BYTE *data, DWORD len, BYTE *out, DWORD *pcb);

#define STORE_MAGIC 0x53544f52
#define PROV_MAGIC 0x50524f56

#endif
