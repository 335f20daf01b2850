/*
 * Stand-in for advapi32.dll's CryptoAPI provider functions (and crypt32's
 * CryptAcquireCertificatePrivateKey and CryptImportPublicKeyInfo), with the CryptoPro GOST
 * provider behind them: provider contexts, a certificate's private key (the key file beside the
 * certificate in its store folder), hashing, signing and verifying hashes. Built on OpenSSL;
 * GOST algorithms come from the gost engine.
 */
#include "wincrypt.h"
#include <stdlib.h>
#include <string.h>
#include <stdio.h>
#include <openssl/pem.h>
#include <openssl/err.h>

#define HASH_MAGIC 0x48415348
#define KEY_MAGIC 0x4b455920

typedef struct {
	int magic;
	prov *owner;
	const EVP_MD *md;
	EVP_MD_CTX *ctx;
	unsigned char value[EVP_MAX_MD_SIZE];
	unsigned int value_len;  /* set by HP_HASHVAL or once finished */
} hash_obj;

typedef struct {
	int magic;
	EVP_PKEY *key;
} key_obj;

static prov *prov_new(EVP_PKEY *key, X509 *cert)
{
	prov *p = calloc(1, sizeof *p);
	p->magic = PROV_MAGIC;
	p->key = key;
	p->cert = cert;
	return p;
}

#define CRYPT_VERIFYCONTEXT 0xF0000000u

WINAPI BOOL CryptAcquireContextW(HCRYPTPROV *out, const WCHAR *container, const WCHAR *provName, DWORD type, DWORD flags)
{
	standin_init();
	EVP_PKEY *key = NULL;
	if (container && !(flags & CRYPT_VERIFYCONTEXT)) {
		/* a container names a key file */
		char path[4096];
		size_t i = 0;
		for (; container[i] && i < sizeof path - 1; i++)
			path[i] = (char)container[i];
		path[i] = 0;
		FILE *f = fopen(path, "r");
		if (!f)
			FAIL(NTE_BAD_KEYSET);
		key = PEM_read_PrivateKey(f, NULL, NULL, NULL);
		fclose(f);
		ERR_clear_error();
		if (!key)
			FAIL(NTE_BAD_KEYSET);
	}
	*out = (HCRYPTPROV)prov_new(key, NULL);
	return 1;
}

WINAPI BOOL CryptReleaseContext(HCRYPTPROV h, DWORD flags)
{
	prov *p = (prov *)h;
	if (!p || p->magic != PROV_MAGIC)
		FAIL(ERROR_INVALID_HANDLE);
	/* the handle itself stays allocated: callers may release it twice */
	p->magic = 0;
	EVP_PKEY_free(p->key);
	X509_free(p->cert);
	p->key = NULL;
	p->cert = NULL;
	return 1;
}

#define CRYPT_ACQUIRE_COMPARE_KEY_FLAG 0x4
#define AT_KEYEXCHANGE 1

WINAPI BOOL CryptAcquireCertificatePrivateKey(const CERT_CONTEXT *pc, DWORD flags, void *reserved, HCRYPTPROV *out,
                                              DWORD *keySpec, BOOL *callerFree)
{
	cert_ctx *c = (cert_ctx *)pc;
	if (!c->key_path && !c->mem_key)
		FAIL(CRYPT_E_NO_KEY_PROPERTY);
	EVP_PKEY *key = cert_load_key(c);
	if (!key)
		FAIL(NTE_BAD_KEYSET);
	if ((flags & CRYPT_ACQUIRE_COMPARE_KEY_FLAG) && X509_check_private_key(c->x509, key) != 1) {
		ERR_clear_error();
		EVP_PKEY_free(key);
		FAIL(NTE_BAD_KEYSET);
	}
	X509_up_ref(c->x509);
	*out = (HCRYPTPROV)prov_new(key, c->x509);
	if (keySpec)
		*keySpec = AT_KEYEXCHANGE;
	if (callerFree)
		*callerFree = 1;
	return 1;
}

WINAPI BOOL CryptGetUserKey(HCRYPTPROV h, DWORD keySpec, HCRYPTKEY *out)
{
	prov *p = (prov *)h;
	if (!p || p->magic != PROV_MAGIC)
		FAIL(ERROR_INVALID_HANDLE);
	if (!p->key)
		FAIL(NTE_NO_KEY);
	key_obj *k = calloc(1, sizeof *k);
	k->magic = KEY_MAGIC;
	EVP_PKEY_up_ref(p->key);
	k->key = p->key;
	*out = (HCRYPTKEY)k;
	return 1;
}

WINAPI BOOL CryptDestroyKey(HCRYPTKEY h)
{
	key_obj *k = (key_obj *)h;
	if (!k || k->magic != KEY_MAGIC)
		FAIL(ERROR_INVALID_HANDLE);
	k->magic = 0;
	EVP_PKEY_free(k->key);
	free(k);
	return 1;
}

/* The public key of a CERT_PUBLIC_KEY_INFO: the certificate's own when the structure was taken
 * from a certificate context, else decoded from the algorithm and key bits. */
WINAPI BOOL CryptImportPublicKeyInfo(HCRYPTPROV h, DWORD enc, const CERT_PUBLIC_KEY_INFO *info, HCRYPTKEY *out)
{
	standin_init();
	EVP_PKEY *key = NULL;
	CERT_INFO probe;
	memset(&probe, 0, sizeof probe);
	/* look for a live certificate whose key bits are these */
	extern EVP_PKEY *cert_key_by_spki(const CERT_PUBLIC_KEY_INFO *info);
	key = cert_key_by_spki(info);
	if (!key) {
		X509_PUBKEY *pk = X509_PUBKEY_new();
		ASN1_OBJECT *obj = OBJ_txt2obj(info->Algorithm.pszObjId, 1);
		ASN1_TYPE *params = NULL;
		if (info->Algorithm.Parameters.cbData) {
			const unsigned char *pp = info->Algorithm.Parameters.pbData;
			params = d2i_ASN1_TYPE(NULL, &pp, info->Algorithm.Parameters.cbData);
		}
		unsigned char *bits = OPENSSL_malloc(info->PublicKey.cbData ? info->PublicKey.cbData : 1);
		memcpy(bits, info->PublicKey.pbData, info->PublicKey.cbData);
		int ptype = V_ASN1_UNDEF;
		void *pval = NULL;
		if (params) {
			ptype = params->type;
			if (ptype == V_ASN1_SEQUENCE)
				pval = params->value.sequence, params->value.sequence = NULL;
			else if (ptype == V_ASN1_OBJECT)
				pval = params->value.object, params->value.object = NULL;
			else if (ptype == V_ASN1_NULL)
				pval = NULL;
			ASN1_TYPE_free(params);
		}
		if (obj && X509_PUBKEY_set0_param(pk, obj, ptype, pval, bits, info->PublicKey.cbData)) {
			unsigned char *der = NULL;
			int len = i2d_X509_PUBKEY(pk, &der);
			const unsigned char *dp = der;
			key = d2i_PUBKEY(NULL, &dp, len);
			OPENSSL_free(der);
		}
		X509_PUBKEY_free(pk);
		ERR_clear_error();
	}
	if (!key)
		FAIL(NTE_BAD_ALGID);
	key_obj *k = calloc(1, sizeof *k);
	k->magic = KEY_MAGIC;
	k->key = key;
	*out = (HCRYPTKEY)k;
	return 1;
}

/* ---- hashes ---- */

static const EVP_MD *md_by_algid(DWORD alg)
{
	standin_init();
	int nid;
	switch (alg) {
	case 0x8021: nid = NID_id_GostR3411_2012_256; break;
	case 0x8022: nid = NID_id_GostR3411_2012_512; break;
	case 0x801e: nid = NID_id_GostR3411_94; break;
	case 0x8003: nid = NID_md5; break;
	case 0x8004: nid = NID_sha1; break;
	case 0x800c: nid = NID_sha256; break;
	case 0x800d: nid = NID_sha384; break;
	case 0x800e: nid = NID_sha512; break;
	default: return NULL;
	}
	return EVP_get_digestbynid(nid);
}

WINAPI BOOL CryptCreateHash(HCRYPTPROV h, DWORD alg, HCRYPTKEY key, DWORD flags, HCRYPTHASH *out)
{
	prov *p = (prov *)h;
	if (!p || p->magic != PROV_MAGIC)
		FAIL(ERROR_INVALID_HANDLE);
	const EVP_MD *md = md_by_algid(alg);
	if (!md)
		FAIL(NTE_BAD_ALGID);
	hash_obj *o = calloc(1, sizeof *o);
	o->magic = HASH_MAGIC;
	o->owner = p;
	o->md = md;
	o->ctx = EVP_MD_CTX_new();
	if (!EVP_DigestInit_ex(o->ctx, md, NULL)) {
		EVP_MD_CTX_free(o->ctx);
		free(o);
		ERR_clear_error();
		FAIL(NTE_BAD_ALGID);
	}
	*out = (HCRYPTHASH)o;
	return 1;
}

static hash_obj *get_hash(HCRYPTHASH h)
{
	hash_obj *o = (hash_obj *)h;
	return o && o->magic == HASH_MAGIC ? o : NULL;
}

WINAPI BOOL CryptHashData(HCRYPTHASH h, const BYTE *data, DWORD len, DWORD flags)
{
	hash_obj *o = get_hash(h);
	if (!o)
		FAIL(ERROR_INVALID_HANDLE);
	if (o->value_len)
		FAIL(0x8009000F); /* NTE_BAD_HASH_STATE */
	EVP_DigestUpdate(o->ctx, data, len);
	return 1;
}

static void hash_finish(hash_obj *o)
{
	if (!o->value_len)
		EVP_DigestFinal_ex(o->ctx, o->value, &o->value_len);
}

#define HP_ALGID 1
#define HP_HASHVAL 2
#define HP_HASHSIZE 4

WINAPI BOOL CryptGetHashParam(HCRYPTHASH h, DWORD param, BYTE *data, DWORD *len, DWORD flags)
{
	hash_obj *o = get_hash(h);
	if (!o)
		FAIL(ERROR_INVALID_HANDLE);
	DWORD v;
	switch (param) {
	case HP_HASHVAL:
		if (!data)
			return *len = EVP_MD_get_size(o->md), 1;
		hash_finish(o);
		return blob_out(o->value, o->value_len, data, len);
	case HP_HASHSIZE:
		v = EVP_MD_get_size(o->md);
		return blob_out((BYTE *)&v, sizeof v, data, len);
	}
	FAIL(ERROR_INVALID_PARAMETER);
}

WINAPI BOOL CryptSetHashParam(HCRYPTHASH h, DWORD param, const BYTE *data, DWORD flags)
{
	hash_obj *o = get_hash(h);
	if (!o)
		FAIL(ERROR_INVALID_HANDLE);
	if (param != HP_HASHVAL)
		FAIL(ERROR_INVALID_PARAMETER);
	o->value_len = EVP_MD_get_size(o->md);
	memcpy(o->value, data, o->value_len);
	return 1;
}

WINAPI BOOL CryptDestroyHash(HCRYPTHASH h)
{
	hash_obj *o = get_hash(h);
	if (!o)
		FAIL(ERROR_INVALID_HANDLE);
	o->magic = 0;
	EVP_MD_CTX_free(o->ctx);
	free(o);
	return 1;
}

static void reverse(BYTE *b, size_t n)
{
	for (size_t i = 0; i < n / 2; i++) {
		BYTE t = b[i];
		b[i] = b[n - 1 - i];
		b[n - 1 - i] = t;
	}
}

/* Signs the hash with the provider's key; the signature comes back little-endian, as CryptoAPI gives it. */
WINAPI BOOL CryptSignHashA(HCRYPTHASH h, DWORD keySpec, const char *desc, DWORD flags, BYTE *sig, DWORD *len)
{
	hash_obj *o = get_hash(h);
	if (!o)
		FAIL(ERROR_INVALID_HANDLE);
	if (!o->owner->key)
		FAIL(NTE_NO_KEY);
	EVP_PKEY_CTX *ctx = EVP_PKEY_CTX_new(o->owner->key, NULL);
	size_t n = 0;
	hash_finish(o);
	int ok = ctx && EVP_PKEY_sign_init(ctx) > 0;
	if (ok && EVP_PKEY_get_base_id(o->owner->key) == EVP_PKEY_RSA)
		ok = EVP_PKEY_CTX_set_signature_md(ctx, o->md) > 0;
	ok = ok && EVP_PKEY_sign(ctx, NULL, &n, o->value, o->value_len) > 0;
	if (!ok) {
		EVP_PKEY_CTX_free(ctx);
		ERR_clear_error();
		FAIL(NTE_BAD_ALGID);
	}
	if (!sig) {
		EVP_PKEY_CTX_free(ctx);
		*len = n;
		return 1;
	}
	BYTE *buf = malloc(n);
	ok = EVP_PKEY_sign(ctx, buf, &n, o->value, o->value_len) > 0;
	EVP_PKEY_CTX_free(ctx);
	ERR_clear_error();
	if (!ok) {
		free(buf);
		FAIL(NTE_BAD_DATA);
	}
	reverse(buf, n);
	int r = blob_out(buf, n, sig, len);
	int e = errno;
	free(buf);
	errno = e;
	return r;
}

WINAPI BOOL CryptSignHashW(HCRYPTHASH h, DWORD keySpec, const WCHAR *desc, DWORD flags, BYTE *sig, DWORD *len)
{
	return CryptSignHashA(h, keySpec, NULL, flags, sig, len);
}

WINAPI BOOL CryptVerifySignatureA(HCRYPTHASH h, const BYTE *sig, DWORD siglen, HCRYPTKEY hk, const char *desc, DWORD flags)
{
	hash_obj *o = get_hash(h);
	key_obj *k = (key_obj *)hk;
	if (!o || !k || k->magic != KEY_MAGIC)
		FAIL(ERROR_INVALID_HANDLE);
	hash_finish(o);
	BYTE *buf = malloc(siglen ? siglen : 1);
	memcpy(buf, sig, siglen);
	reverse(buf, siglen);
	EVP_PKEY_CTX *ctx = EVP_PKEY_CTX_new(k->key, NULL);
	int ok = ctx && EVP_PKEY_verify_init(ctx) > 0;
	if (ok && EVP_PKEY_get_base_id(k->key) == EVP_PKEY_RSA)
		ok = EVP_PKEY_CTX_set_signature_md(ctx, o->md) > 0;
	ok = ok && EVP_PKEY_verify(ctx, buf, siglen, o->value, o->value_len) == 1;
	EVP_PKEY_CTX_free(ctx);
	free(buf);
	ERR_clear_error();
	if (!ok)
		FAIL(NTE_BAD_SIGNATURE);
	return 1;
}

WINAPI BOOL CryptVerifySignatureW(HCRYPTHASH h, const BYTE *sig, DWORD siglen, HCRYPTKEY hk, const WCHAR *desc, DWORD flags)
{
	return CryptVerifySignatureA(h, sig, siglen, hk, NULL, flags);
}
