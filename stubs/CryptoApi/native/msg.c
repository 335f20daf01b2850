/*
 * Stand-in for crypt32.dll's message functions (Windows CryptoAPI with the CryptoPro GOST
 * provider behind it): signing and verifying messages, attached and detached
 * (CryptSignMessage, CryptVerify[Detached]MessageSignature), encrypting and decrypting them
 * (CryptEncryptMessage, CryptDecryptMessage), and the low-level message functions
 * (CryptMsgOpenToEncode/OpenToDecode/Update/GetParam/Control/Close), streamed or not.
 * Messages are CMS (PKCS #7), made and read with OpenSSL; a streamed message is gathered and
 * processed when its last block comes.
 */
#include "wincrypt.h"
#include <stdlib.h>
#include <string.h>
#include <openssl/cms.h>
#include <openssl/err.h>
#include <openssl/pem.h>

#define MSG_MAGIC 0x4d534720
#define CMSG_DATA 1
#define CMSG_SIGNED 2
#define CMSG_ENVELOPED 3
#define CMSG_DETACHED_FLAG 4

#define CMSG_TYPE_PARAM 1
#define CMSG_CONTENT_PARAM 2
#define CMSG_SIGNER_COUNT_PARAM 5
#define CMSG_SIGNER_CERT_INFO_PARAM 7
#define CMSG_SIGNER_AUTH_ATTR_PARAM 9
#define CMSG_RECIPIENT_COUNT_PARAM 17
#define CMSG_RECIPIENT_INFO_PARAM 19
#define CMSG_ENCODED_MESSAGE 29
#define CMSG_CMS_SIGNER_INFO_PARAM 39

#define CMSG_CTRL_VERIFY_SIGNATURE 1
#define CMSG_CTRL_DECRYPT 2
#define CMSG_CTRL_DEL_SIGNER 7
#define CMSG_CTRL_ADD_CMS_SIGNER_INFO 20

#define CRYPT_E_SIGNER_NOT_FOUND ((int)0x8009100E)
#define CRYPT_E_HASH_VALUE ((int)0x80091007)

typedef struct { ASN1_OBJECT *obj; BYTE *der; DWORD len; } attr_copy;

typedef struct {
	X509 *cert;
	EVP_PKEY *key;
	const EVP_MD *md;
	int nattrs;
	attr_copy *attrs;
} signer_copy;

typedef struct {
	int magic;
	int encode;
	int type;
	DWORD flags;
	int streamed;
	CMSG_STREAM_INFO stream;
	/* data fed by CryptMsgUpdate; a detached signature's encoding comes first, then its content */
	BYTE *data;
	size_t len, cap;
	int finals;
	/* encoding */
	int nsigners;
	signer_copy *signers;
	STACK_OF(X509) *certs;
	const EVP_CIPHER *cipher;
	BYTE *out;
	size_t outlen;
	/* decoding */
	CMS_ContentInfo *cms;
	BYTE *sig;
	size_t siglen;
	int nrecips;             /* -1 until the recipients are read */
	CERT_INFO **recips;
	EVP_PKEY *dkey;
	X509 *dcert;
	int drecip;
	BYTE *content;
	size_t contentlen;
	int content_set;
} msg;

static void buf_add(BYTE **b, size_t *len, size_t *cap, const BYTE *d, size_t n)
{
	if (*len + n > *cap) {
		*cap = (*len + n) * 2 + 64;
		*b = realloc(*b, *cap);
	}
	if (n)
		memcpy(*b + *len, d, n);
	*len += n;
}

static int mem_bio_bytes(BIO *b, BYTE **out, size_t *len)
{
	char *p;
	long n = BIO_get_mem_data(b, &p);
	*out = malloc(n > 0 ? n : 1);
	if (n > 0)
		memcpy(*out, p, n);
	*len = n > 0 ? n : 0;
	return 1;
}

static int der_out(CMS_ContentInfo *cms, BYTE **out, size_t *len)
{
	unsigned char *der = NULL;
	int n = i2d_CMS_ContentInfo(cms, &der);
	if (n <= 0)
		return 0;
	*out = malloc(n);
	memcpy(*out, der, n);
	*len = n;
	OPENSSL_free(der);
	return 1;
}

/* ---- CERT_INFO results: the structure followed by the issuer and the serial it points at ---- */

static int cert_info_out(X509_NAME *issuer, const ASN1_INTEGER *serial, void *pv, DWORD *pcb)
{
	unsigned char *nd = NULL;
	int nl = i2d_X509_NAME(issuer, &nd);
	int sl = serial->length;
	DWORD need = sizeof(CERT_INFO) + nl + sl;
	if (!pv || *pcb < need) {
		int more = pv != NULL;
		*pcb = need;
		OPENSSL_free(nd);
		if (more)
			FAIL(ERROR_MORE_DATA);
		return 1;
	}
	CERT_INFO *ci = pv;
	memset(ci, 0, sizeof *ci);
	BYTE *d = (BYTE *)(ci + 1);
	memcpy(d, nd, nl);
	ci->Issuer.cbData = nl;
	ci->Issuer.pbData = d;
	for (int i = 0; i < sl; i++)
		d[nl + i] = serial->data[sl - 1 - i];
	ci->SerialNumber.cbData = sl;
	ci->SerialNumber.pbData = d + nl;
	*pcb = need;
	OPENSSL_free(nd);
	return 1;
}

static int cert_info_copy_out(const CERT_INFO *src, void *pv, DWORD *pcb)
{
	DWORD need = sizeof(CERT_INFO) + src->Issuer.cbData + src->SerialNumber.cbData;
	if (!pv || *pcb < need) {
		int more = pv != NULL;
		*pcb = need;
		if (more)
			FAIL(ERROR_MORE_DATA);
		return 1;
	}
	CERT_INFO *ci = pv;
	memset(ci, 0, sizeof *ci);
	BYTE *d = (BYTE *)(ci + 1);
	memcpy(d, src->Issuer.pbData, src->Issuer.cbData);
	memcpy(d + src->Issuer.cbData, src->SerialNumber.pbData, src->SerialNumber.cbData);
	ci->Issuer.cbData = src->Issuer.cbData;
	ci->Issuer.pbData = d;
	ci->SerialNumber.cbData = src->SerialNumber.cbData;
	ci->SerialNumber.pbData = d + src->Issuer.cbData;
	*pcb = need;
	return 1;
}

/* ---- signing ---- */

static int add_attr(CMS_SignerInfo *si, ASN1_OBJECT *obj, const BYTE *der, DWORD len)
{
	const unsigned char *p = der;
	ASN1_TYPE *t = d2i_ASN1_TYPE(NULL, &p, len);
	int ok;
	if (!t || p != der + len) {
		/* not an encoding: kept as an octet string */
		ASN1_TYPE_free(t);
		ERR_clear_error();
		return CMS_signed_add1_attr_by_OBJ(si, obj, V_ASN1_OCTET_STRING, der, len) > 0;
	}
	switch (t->type) {
	case V_ASN1_OBJECT:
		ok = CMS_signed_add1_attr_by_OBJ(si, obj, V_ASN1_OBJECT, t->value.object, -1);
		break;
	case V_ASN1_NULL:
	case V_ASN1_BOOLEAN:
		ok = CMS_signed_add1_attr_by_OBJ(si, obj, V_ASN1_OCTET_STRING, der, len);
		break;
	default:
		ok = CMS_signed_add1_attr_by_OBJ(si, obj, t->type, t->value.asn1_string->data, t->value.asn1_string->length);
	}
	ASN1_TYPE_free(t);
	return ok > 0;
}

/* Signs the content with the signers; no signed attributes unless some are given, as CryptoAPI does. */
static CMS_ContentInfo *sign_content(signer_copy *signers, int nsigners, STACK_OF(X509) *certs, const BYTE *data,
                                     size_t len, int detached, int *err)
{
	int flags = CMS_BINARY | CMS_PARTIAL | CMS_NOCERTS | (detached ? CMS_DETACHED : 0);
	CMS_ContentInfo *cms = CMS_sign(NULL, NULL, NULL, NULL, flags);
	*err = NTE_BAD_ALGID;
	if (!cms)
		return NULL;
	for (int i = 0; i < nsigners; i++) {
		signer_copy *s = &signers[i];
		int sflags = CMS_BINARY | CMS_NOCERTS | (s->nattrs ? CMS_NOSMIMECAP : CMS_NOATTR);
		if (s->nattrs)
			sflags |= CMS_PARTIAL;
		CMS_SignerInfo *si = CMS_add1_signer(cms, s->cert, s->key, s->md, sflags);
		if (!si)
			goto fail;
		for (int a = 0; a < s->nattrs; a++)
			if (!add_attr(si, s->attrs[a].obj, s->attrs[a].der, s->attrs[a].len))
				goto fail;
	}
	for (int i = 0; certs && i < sk_X509_num(certs); i++)
		CMS_add1_cert(cms, sk_X509_value(certs, i));
	BIO *in = BIO_new_mem_buf(data, (int)len);
	int ok = CMS_final(cms, in, NULL, flags);
	BIO_free(in);
	if (!ok)
		goto fail;
	/* signers with attributes sign them once the message digest is in */
	return cms;
fail:
	CMS_ContentInfo_free(cms);
	ERR_clear_error();
	return NULL;
}

static void signer_free(signer_copy *s)
{
	X509_free(s->cert);
	EVP_PKEY_free(s->key);
	for (int a = 0; a < s->nattrs; a++) {
		ASN1_OBJECT_free(s->attrs[a].obj);
		free(s->attrs[a].der);
	}
	free(s->attrs);
}

static void copy_attrs(signer_copy *s, DWORD n, const CRYPT_ATTRIBUTE *attrs)
{
	s->attrs = calloc(n ? n : 1, sizeof(attr_copy));
	for (DWORD i = 0; i < n; i++)
		for (DWORD v = 0; v < attrs[i].cValue; v++) {
			attr_copy *a = &s->attrs[s->nattrs];
			if (v > 0)
				break; /* one value an attribute */
			a->obj = OBJ_txt2obj(attrs[i].pszObjId, 1);
			a->len = attrs[i].rgValue[v].cbData;
			a->der = malloc(a->len ? a->len : 1);
			memcpy(a->der, attrs[i].rgValue[v].pbData, a->len);
			s->nattrs++;
		}
}

WINAPI BOOL CryptSignMessage(const CRYPT_SIGN_MESSAGE_PARA *para, BOOL detached, DWORD n, const BYTE **data,
                             const DWORD *sizes, BYTE *out, DWORD *pcb)
{
	standin_init();
	cert_ctx *c = (cert_ctx *)para->pSigningCert;
	if (!c)
		FAIL(ERROR_INVALID_PARAMETER);
	signer_copy s;
	memset(&s, 0, sizeof s);
	s.md = md_by_oid(para->HashAlgorithm.pszObjId);
	if (!s.md)
		FAIL(NTE_BAD_ALGID);
	s.key = cert_load_key(c);
	if (!s.key)
		FAIL(c->key_path ? NTE_BAD_KEYSET : CRYPT_E_NO_KEY_PROPERTY);
	s.cert = c->x509;
	X509_up_ref(s.cert);
	copy_attrs(&s, para->cAuthAttr, para->rgAuthAttr);
	STACK_OF(X509) *certs = sk_X509_new_null();
	for (DWORD i = 0; i < para->cMsgCert; i++)
		sk_X509_push(certs, ((cert_ctx *)para->rgpMsgCert[i])->x509);
	BYTE *content = NULL;
	size_t len = 0, cap = 0;
	for (DWORD i = 0; i < n; i++)
		buf_add(&content, &len, &cap, data[i], sizes[i]);
	int err;
	CMS_ContentInfo *cms = sign_content(&s, 1, certs, content ? content : (BYTE *)"", len, detached, &err);
	sk_X509_free(certs);
	signer_free(&s);
	free(content);
	if (!cms)
		FAIL(err);
	BYTE *der;
	size_t dl;
	der_out(cms, &der, &dl);
	CMS_ContentInfo_free(cms);
	int r = blob_out(der, dl, out, pcb);
	int e = errno;
	free(der);
	errno = e;
	return r;
}

/* ---- verifying ---- */

static X509 *signer_cert(CMS_ContentInfo *cms, CMS_SignerInfo *si)
{
	STACK_OF(X509) *certs = CMS_get1_certs(cms);
	X509 *found = NULL;
	for (int i = 0; certs && i < sk_X509_num(certs); i++)
		if (CMS_SignerInfo_cert_cmp(si, sk_X509_value(certs, i)) == 0) {
			found = sk_X509_value(certs, i);
			X509_up_ref(found);
			break;
		}
	sk_X509_pop_free(certs, X509_free);
	return found;
}

/* Checks one signer of the message over its content (the detached content when given). */
static int verify_signer(CMS_ContentInfo *cms, CMS_SignerInfo *si, X509 *cert, const BYTE *dcont, size_t dlen)
{
	CMS_SignerInfo_set1_signer_cert(si, cert);
	if (CMS_signed_get_attr_count(si) >= 0 && CMS_SignerInfo_verify(si) <= 0) {
		ERR_clear_error();
		return NTE_BAD_SIGNATURE;
	}
	BIO *dbio = dcont ? BIO_new_mem_buf(dcont, (int)dlen) : NULL;
	BIO *cmsbio = CMS_dataInit(cms, dbio);
	if (!cmsbio) {
		BIO_free(dbio);
		ERR_clear_error();
		return CRYPT_E_INVALID_MSG_TYPE;
	}
	char buf[4096];
	while (BIO_read(cmsbio, buf, sizeof buf) > 0)
		;
	int r = CMS_SignerInfo_verify_content(si, cmsbio);
	if (dbio) {
		while (cmsbio && cmsbio != dbio) {
			BIO *next = BIO_pop(cmsbio);
			BIO_free(cmsbio);
			cmsbio = next;
		}
		BIO_free(dbio);
	} else
		BIO_free_all(cmsbio);
	ERR_clear_error();
	return r > 0 ? 0 : NTE_BAD_SIGNATURE;
}

static CMS_ContentInfo *cms_parse(const BYTE *der, size_t len)
{
	standin_init();
	const unsigned char *p = der;
	CMS_ContentInfo *cms = d2i_CMS_ContentInfo(NULL, &p, (long)len);
	ERR_clear_error();
	return cms;
}

/* Verifies signer `index` of a signed message; gives back its certificate and the content. */
static int verify_message(const BYTE *blob, DWORD len, DWORD index, const BYTE *dcont, size_t dlen,
                          const CERT_CONTEXT **signerOut, BYTE *out, DWORD *pcb)
{
	if (signerOut)
		*signerOut = NULL;
	CMS_ContentInfo *cms = cms_parse(blob, len);
	if (!cms)
		FAIL(CRYPT_E_ASN1_BADTAG);
	if (OBJ_obj2nid(CMS_get0_type(cms)) != NID_pkcs7_signed) {
		CMS_ContentInfo_free(cms);
		FAIL(CRYPT_E_UNEXPECTED_MSG_TYPE);
	}
	STACK_OF(CMS_SignerInfo) *sis = CMS_get0_SignerInfos(cms);
	if ((int)index >= sk_CMS_SignerInfo_num(sis)) {
		CMS_ContentInfo_free(cms);
		if (pcb)
			*pcb = 0;
		FAIL(CRYPT_E_NO_SIGNER);
	}
	CMS_SignerInfo *si = sk_CMS_SignerInfo_value(sis, index);
	X509 *cert = signer_cert(cms, si);
	if (!cert) {
		CMS_ContentInfo_free(cms);
		FAIL(CRYPT_E_SIGNER_NOT_FOUND);
	}
	int err = verify_signer(cms, si, cert, dcont, dlen);
	if (err) {
		X509_free(cert);
		CMS_ContentInfo_free(cms);
		FAIL(err);
	}
	int r = 1;
	if (pcb) {
		ASN1_OCTET_STRING **pos = CMS_get0_content(cms);
		const BYTE *d = pos && *pos ? (*pos)->data : (const BYTE *)"";
		DWORD dl = pos && *pos ? (*pos)->length : 0;
		r = blob_out(d, dl, out, pcb);
	}
	int e = errno;
	if (r && signerOut)
		*signerOut = &cert_from_x509(cert)->pub;
	else
		X509_free(cert);
	CMS_ContentInfo_free(cms);
	errno = e;
	return r;
}

WINAPI BOOL CryptVerifyMessageSignature(const CRYPT_VERIFY_MESSAGE_PARA *para, DWORD index, const BYTE *blob, DWORD len,
                                        BYTE *out, DWORD *pcb, const CERT_CONTEXT **signer)
{
	return verify_message(blob, len, index, NULL, 0, signer, out, pcb);
}

WINAPI BOOL CryptVerifyDetachedMessageSignature(const CRYPT_VERIFY_MESSAGE_PARA *para, DWORD index, const BYTE *blob,
                                                DWORD len, DWORD n, const BYTE **data, const DWORD *sizes,
                                                const CERT_CONTEXT **signer)
{
	BYTE *content = NULL;
	size_t cl = 0, cap = 0;
	for (DWORD i = 0; i < n; i++)
		buf_add(&content, &cl, &cap, data[i], sizes[i]);
	int r = verify_message(blob, len, index, content ? content : (BYTE *)"", cl, signer, NULL, NULL);
	int e = errno;
	free(content);
	errno = e;
	return r;
}

/* ---- encrypting ---- */

static CMS_ContentInfo *encrypt_content(STACK_OF(X509) *recips, const EVP_CIPHER *cipher, const BYTE *data, size_t len)
{
	BIO *in = BIO_new_mem_buf(data, (int)len);
	CMS_ContentInfo *cms = CMS_encrypt(NULL, in, cipher, CMS_BINARY | CMS_PARTIAL);
	/* each recipient gets its own key context at once (CMS_KEY_PARAM), which the gost engine's
	 * key transport needs */
	for (int i = 0; cms && i < sk_X509_num(recips); i++)
		if (!CMS_add1_recipient_cert(cms, sk_X509_value(recips, i), CMS_BINARY | CMS_KEY_PARAM)) {
			CMS_ContentInfo_free(cms);
			cms = NULL;
		}
	if (cms && !CMS_final(cms, in, NULL, CMS_BINARY)) {
		CMS_ContentInfo_free(cms);
		cms = NULL;
	}
	BIO_free(in);
	ERR_clear_error();
	return cms;
}

WINAPI BOOL CryptEncryptMessage(const CRYPT_ENCRYPT_MESSAGE_PARA *para, DWORD n, const CERT_CONTEXT **recips,
                                const BYTE *data, DWORD len, BYTE *out, DWORD *pcb)
{
	standin_init();
	const EVP_CIPHER *cipher = cipher_by_oid(para->ContentEncryptionAlgorithm.pszObjId);
	if (!cipher)
		FAIL(NTE_BAD_ALGID);
	STACK_OF(X509) *certs = sk_X509_new_null();
	for (DWORD i = 0; i < n; i++)
		sk_X509_push(certs, ((cert_ctx *)recips[i])->x509);
	CMS_ContentInfo *cms = encrypt_content(certs, cipher, data ? data : (const BYTE *)"", len);
	sk_X509_free(certs);
	if (!cms)
		FAIL(NTE_BAD_ALGID);
	BYTE *der;
	size_t dl;
	der_out(cms, &der, &dl);
	CMS_ContentInfo_free(cms);
	int r = blob_out(der, dl, out, pcb);
	int e = errno;
	free(der);
	errno = e;
	return r;
}

static int decrypt_with(CMS_ContentInfo *cms, EVP_PKEY *key, X509 *cert, BYTE **out, size_t *outlen)
{
	BIO *o = BIO_new(BIO_s_mem());
	int ok = CMS_decrypt(cms, key, cert, NULL, o, CMS_BINARY);
	if (ok)
		mem_bio_bytes(o, out, outlen);
	BIO_free(o);
	ERR_clear_error();
	return ok;
}

WINAPI BOOL CryptDecryptMessage(const CRYPT_DECRYPT_MESSAGE_PARA *para, const BYTE *blob, DWORD len, BYTE *out,
                                DWORD *pcb, const CERT_CONTEXT **xchg)
{
	if (xchg)
		*xchg = NULL;
	CMS_ContentInfo *cms = cms_parse(blob, len);
	if (!cms)
		FAIL(CRYPT_E_ASN1_BADTAG);
	if (OBJ_obj2nid(CMS_get0_type(cms)) != NID_pkcs7_enveloped) {
		CMS_ContentInfo_free(cms);
		FAIL(CRYPT_E_UNEXPECTED_MSG_TYPE);
	}
	STACK_OF(CMS_RecipientInfo) *ris = CMS_get0_RecipientInfos(cms);
	int err = CRYPT_E_NO_DECRYPT_CERT;
	for (int r = 0; r < sk_CMS_RecipientInfo_num(ris); r++) {
		CMS_RecipientInfo *ri = sk_CMS_RecipientInfo_value(ris, r);
		if (CMS_RecipientInfo_type(ri) != CMS_RECIPINFO_TRANS)
			continue;
		for (DWORD s = 0; s < para->cCertStore; s++) {
			store *st = para->rghCertStore[s];
			if (!st || st->magic != STORE_MAGIC)
				continue;
			for (int i = 0; i < st->count; i++) {
				cert_ctx *c = st->certs[i];
				if ((!c->key_path && !c->mem_key) || CMS_RecipientInfo_ktri_cert_cmp(ri, c->x509) != 0)
					continue;
				EVP_PKEY *key = cert_load_key(c);
				if (!key) {
					err = NTE_BAD_KEYSET;
					continue;
				}
				BYTE *plain;
				size_t pl;
				int ok = decrypt_with(cms, key, c->x509, &plain, &pl);
				EVP_PKEY_free(key);
				if (!ok) {
					err = NTE_BAD_DATA;
					continue;
				}
				CMS_ContentInfo_free(cms);
				int res = blob_out(plain, pl, out, pcb);
				int e = errno;
				free(plain);
				if (res && xchg && out)
					*xchg = &cert_ref(c)->pub;
				errno = e;
				return res;
			}
		}
	}
	CMS_ContentInfo_free(cms);
	FAIL(err);
}

/* ---- low-level messages ---- */

static msg *msg_new(int encode, int type, DWORD flags, const CMSG_STREAM_INFO *si)
{
	msg *m = calloc(1, sizeof *m);
	m->magic = MSG_MAGIC;
	m->encode = encode;
	m->type = type;
	m->flags = flags;
	m->nrecips = -1;
	m->drecip = -1;
	if (si) {
		m->streamed = 1;
		m->stream = *si;
	}
	return m;
}

static msg *get_msg(HCRYPTMSG h)
{
	msg *m = h;
	return m && m->magic == MSG_MAGIC ? m : NULL;
}

WINAPI HCRYPTMSG CryptMsgOpenToEncode(DWORD enc, DWORD flags, DWORD type, const void *info, const char *inner,
                                      const CMSG_STREAM_INFO *si)
{
	standin_init();
	if (type == CMSG_SIGNED) {
		const CMSG_SIGNED_ENCODE_INFO *sei = info;
		msg *m = msg_new(1, type, flags, si);
		m->signers = calloc(sei->cSigners ? sei->cSigners : 1, sizeof(signer_copy));
		for (DWORD i = 0; i < sei->cSigners; i++) {
			const CMSG_SIGNER_ENCODE_INFO *s = &sei->rgSigners[i];
			prov *p = (prov *)s->hCryptProv;
			signer_copy *d = &m->signers[m->nsigners++];
			d->md = md_by_oid(s->HashAlgorithm.pszObjId);
			cert_ctx *c = cert_find_live(s->pCertInfo);
			if (c) {
				d->cert = c->x509;
				X509_up_ref(d->cert);
				cert_unref(c);
			} else if (p && p->magic == PROV_MAGIC && p->cert) {
				d->cert = p->cert;
				X509_up_ref(d->cert);
			}
			if (p && p->magic == PROV_MAGIC && p->key) {
				d->key = p->key;
				EVP_PKEY_up_ref(d->key);
			}
			copy_attrs(d, s->cAuthAttr, s->rgAuthAttr);
			if (!d->md || !d->cert || !d->key) {
				int err = !d->md ? NTE_BAD_ALGID : !d->key ? NTE_NO_KEY : CRYPT_E_NOT_FOUND;
				extern BOOL CryptMsgClose(HCRYPTMSG);
				CryptMsgClose(m);
				errno = err;
				return NULL;
			}
		}
		m->certs = sk_X509_new_null();
		for (DWORD i = 0; i < sei->cCertEncoded; i++) {
			const unsigned char *p = sei->rgCertEncoded[i].pbData;
			X509 *x = d2i_X509(NULL, &p, sei->rgCertEncoded[i].cbData);
			if (x)
				sk_X509_push(m->certs, x);
		}
		return m;
	}
	if (type == CMSG_ENVELOPED) {
		const CMSG_ENVELOPED_ENCODE_INFO *eei = info;
		const EVP_CIPHER *cipher = cipher_by_oid(eei->ContentEncryptionAlgorithm.pszObjId);
		if (!cipher) {
			errno = NTE_BAD_ALGID;
			return NULL;
		}
		msg *m = msg_new(1, type, flags, si);
		m->cipher = cipher;
		m->certs = sk_X509_new_null();
		for (DWORD i = 0; i < eei->cRecipients; i++) {
			cert_ctx *c = cert_find_live(eei->rgpRecipients[i]);
			if (!c) {
				extern BOOL CryptMsgClose(HCRYPTMSG);
				CryptMsgClose(m);
				errno = CRYPT_E_NOT_FOUND;
				return NULL;
			}
			X509_up_ref(c->x509);
			sk_X509_push(m->certs, c->x509);
			cert_unref(c);
		}
		return m;
	}
	errno = CRYPT_E_INVALID_MSG_TYPE;
	return NULL;
}

WINAPI HCRYPTMSG CryptMsgOpenToDecode(DWORD enc, DWORD flags, DWORD type, HCRYPTPROV prov_, void *recipient,
                                      const CMSG_STREAM_INFO *si)
{
	standin_init();
	return msg_new(0, type, flags, si);
}

WINAPI BOOL CryptMsgClose(HCRYPTMSG h)
{
	msg *m = get_msg(h);
	if (!m)
		return 1;
	m->magic = 0;
	free(m->data);
	for (int i = 0; i < m->nsigners; i++)
		signer_free(&m->signers[i]);
	free(m->signers);
	sk_X509_pop_free(m->certs, X509_free);
	free(m->out);
	CMS_ContentInfo_free(m->cms);
	free(m->sig);
	for (int i = 0; i < m->nrecips; i++)
		free(m->recips[i]);
	free(m->recips);
	EVP_PKEY_free(m->dkey);
	X509_free(m->dcert);
	free(m->content);
	free(m);
	return 1;
}

/* Hands the whole output to the stream callback, in blocks, the last one final. */
static int emit(msg *m, const BYTE *d, size_t n)
{
	if (!m->streamed || !m->stream.pfnStreamOutput)
		return 1;
	const size_t block = 0x10000;
	size_t off = 0;
	do {
		size_t k = n - off > block ? block : n - off;
		int final = off + k >= n;
		if (!m->stream.pfnStreamOutput(m->stream.pvArg, (BYTE *)d + off, (DWORD)k, final))
			return 0;
		off += k;
	} while (off < n);
	return 1;
}

/* ---- reading an enveloped message's recipients from the first bytes of its encoding ---- */

/* Reads a tag and length; returns the header size, 0 if more bytes are needed, -1 if malformed.
 * *clen is -1 for an indefinite length. */
static int tlv(const BYTE *p, size_t avail, int *tag, long *clen)
{
	if (avail < 2)
		return 0;
	*tag = p[0];
	if (p[1] < 0x80) {
		*clen = p[1];
		return 2;
	}
	if (p[1] == 0x80) {
		*clen = -1;
		return 2;
	}
	int n = p[1] & 0x7f;
	if (n > 4)
		return -1;
	if (avail < (size_t)(2 + n))
		return 0;
	long l = 0;
	for (int i = 0; i < n; i++)
		l = (l << 8) | p[2 + i];
	*clen = l;
	return 2 + n;
}

static int read_recipients(msg *m)
{
	const BYTE *p = m->data;
	size_t avail = m->len, off = 0;
	int tag, h;
	long l;
	/* ContentInfo SEQUENCE, contentType OID, [0], EnvelopedData SEQUENCE, version INTEGER */
	if ((h = tlv(p, avail, &tag, &l)) <= 0 || tag != 0x30) return h;
	off += h;
	if ((h = tlv(p + off, avail - off, &tag, &l)) <= 0 || tag != 0x06) return h;
	if (off + h + l > avail) return 0;
	off += h + l;
	if ((h = tlv(p + off, avail - off, &tag, &l)) <= 0 || tag != 0xa0) return h;
	off += h;
	if ((h = tlv(p + off, avail - off, &tag, &l)) <= 0 || tag != 0x30) return h;
	off += h;
	if ((h = tlv(p + off, avail - off, &tag, &l)) <= 0 || tag != 0x02) return h;
	if (off + h + l > avail) return 0;
	off += h + l;
	if ((h = tlv(p + off, avail - off, &tag, &l)) <= 0) return h;
	if (tag == 0xa0) { /* originatorInfo */
		if (l < 0) return -1;
		if (off + h + l > avail) return 0;
		off += h + l;
		if ((h = tlv(p + off, avail - off, &tag, &l)) <= 0) return h;
	}
	if (tag != 0x31 || l < 0) return -1;
	if (off + h + l > avail) return 0;
	size_t end = off + h + l;
	off += h;
	int count = 0;
	CERT_INFO **list = NULL;
	while (off < end) {
		size_t ri_off = off;
		if ((h = tlv(p + off, end - off, &tag, &l)) <= 0 || l < 0) return -1;
		size_t ri_end = off + h + l;
		CERT_INFO *ci = calloc(1, sizeof(CERT_INFO) + l);
		BYTE *store_ = (BYTE *)(ci + 1);
		(void)ri_off;
		if (tag == 0x30) {
			/* KeyTransRecipientInfo: version, rid (IssuerAndSerialNumber SEQUENCE or [0] keyId) */
			size_t o = off + h;
			int t2;
			long l2;
			int h2 = tlv(p + o, ri_end - o, &t2, &l2);
			o += h2 + l2;
			h2 = tlv(p + o, ri_end - o, &t2, &l2);
			if (h2 > 0 && t2 == 0x30) {
				size_t io = o + h2;
				long nl;
				int nt, nh = tlv(p + io, ri_end - io, &nt, &nl);
				memcpy(store_, p + io, nh + nl);
				ci->Issuer.cbData = nh + nl;
				ci->Issuer.pbData = store_;
				size_t so = io + nh + nl;
				long sl;
				int st, sh = tlv(p + so, ri_end - so, &st, &sl);
				BYTE *sn = store_ + nh + nl;
				for (long i = 0; i < sl; i++)
					sn[i] = p[so + sh + sl - 1 - i];
				ci->SerialNumber.cbData = sl;
				ci->SerialNumber.pbData = sn;
			}
		}
		list = realloc(list, (count + 1) * sizeof *list);
		list[count++] = ci;
		off = ri_end;
	}
	m->recips = list;
	m->nrecips = count;
	return 1;
}

static int finish_encode(msg *m)
{
	CMS_ContentInfo *cms;
	int err = NTE_BAD_ALGID;
	if (m->type == CMSG_SIGNED)
		cms = sign_content(m->signers, m->nsigners, m->certs, m->data ? m->data : (BYTE *)"", m->len,
		                   (m->flags & CMSG_DETACHED_FLAG) != 0, &err);
	else
		cms = encrypt_content(m->certs, m->cipher, m->data ? m->data : (BYTE *)"", m->len);
	if (!cms)
		FAIL(err);
	der_out(cms, &m->out, &m->outlen);
	CMS_ContentInfo_free(cms);
	if (!emit(m, m->out, m->outlen))
		FAIL(E_FAIL);
	return 1;
}

static int finish_decode(msg *m)
{
	const BYTE *enc = m->sig ? m->sig : m->data;
	size_t enclen = m->sig ? m->siglen : m->len;
	m->cms = cms_parse(enc, enclen);
	if (!m->cms)
		FAIL(CRYPT_E_ASN1_BADTAG);
	int nid = OBJ_obj2nid(CMS_get0_type(m->cms));
	if (nid == NID_pkcs7_enveloped) {
		m->type = CMSG_ENVELOPED;
		if (m->nrecips < 0)
			read_recipients(m);
		if (!m->dkey)
			return 1; /* the content waits for CMSG_CTRL_DECRYPT */
		if (!decrypt_with(m->cms, m->dkey, m->dcert, &m->content, &m->contentlen))
			FAIL(NTE_BAD_DATA);
		m->content_set = 1;
		if (!emit(m, m->content, m->contentlen))
			FAIL(E_FAIL);
		return 1;
	}
	if (nid == NID_pkcs7_signed) {
		m->type = CMSG_SIGNED;
		if (!m->sig) {
			ASN1_OCTET_STRING **pos = CMS_get0_content(m->cms);
			if (pos && *pos) {
				m->contentlen = (*pos)->length;
				m->content = malloc(m->contentlen ? m->contentlen : 1);
				memcpy(m->content, (*pos)->data, m->contentlen);
				m->content_set = 1;
				if (!emit(m, m->content, m->contentlen))
					FAIL(E_FAIL);
			}
		} else {
			/* detached: what came after the signature is the content */
			m->contentlen = m->len;
			m->content = malloc(m->len ? m->len : 1);
			memcpy(m->content, m->data, m->len);
			m->content_set = 1;
		}
		return 1;
	}
	m->type = CMSG_DATA;
	return 1;
}

WINAPI BOOL CryptMsgUpdate(HCRYPTMSG h, const BYTE *data, DWORD len, BOOL final)
{
	msg *m = get_msg(h);
	if (!m)
		FAIL(ERROR_INVALID_HANDLE);
	buf_add(&m->data, &m->len, &m->cap, data, len);
	if (m->encode)
		return final ? finish_encode(m) : 1;
	if ((m->flags & CMSG_DETACHED_FLAG) && !m->sig) {
		/* a detached signature's encoding comes first; its content follows */
		if (final) {
			m->sig = m->data;
			m->siglen = m->len;
			m->data = NULL;
			m->len = m->cap = 0;
		}
		return 1;
	}
	if (m->nrecips < 0 && !final) {
		int r = read_recipients(m);
		if (r < 0)
			m->nrecips = -2; /* not an enveloped message's start: wait for the whole */
	}
	return final ? finish_decode(m) : 1;
}

WINAPI BOOL CryptMsgGetParam(HCRYPTMSG h, DWORD param, DWORD index, void *pv, DWORD *pcb)
{
	msg *m = get_msg(h);
	if (!m)
		FAIL(ERROR_INVALID_HANDLE);
	DWORD v;
	if (m->encode) {
		if (param == CMSG_CONTENT_PARAM || param == CMSG_ENCODED_MESSAGE) {
			if (!m->out)
				FAIL(CRYPT_E_STREAM_INSUFFICIENT_DATA);
			return blob_out(m->out, m->outlen, pv, pcb);
		}
		if (param == CMSG_TYPE_PARAM)
			return v = m->type, blob_out((BYTE *)&v, sizeof v, pv, pcb);
		FAIL(CRYPT_E_INVALID_MSG_TYPE);
	}
	switch (param) {
	case CMSG_TYPE_PARAM:
		if (!m->cms)
			FAIL(CRYPT_E_STREAM_INSUFFICIENT_DATA);
		v = m->type;
		return blob_out((BYTE *)&v, sizeof v, pv, pcb);
	case CMSG_RECIPIENT_COUNT_PARAM:
		if (m->nrecips < 0)
			FAIL(CRYPT_E_STREAM_INSUFFICIENT_DATA);
		v = m->nrecips;
		return blob_out((BYTE *)&v, sizeof v, pv, pcb);
	case CMSG_RECIPIENT_INFO_PARAM:
		if (m->nrecips < 0)
			FAIL(CRYPT_E_STREAM_INSUFFICIENT_DATA);
		if ((int)index >= m->nrecips)
			FAIL(CRYPT_E_INVALID_INDEX);
		return cert_info_copy_out(m->recips[index], pv, pcb);
	case CMSG_CONTENT_PARAM:
		if (!m->content_set)
			FAIL(CRYPT_E_STREAM_INSUFFICIENT_DATA);
		return blob_out(m->content ? m->content : (BYTE *)"", m->contentlen, pv, pcb);
	}
	if (!m->cms)
		FAIL(CRYPT_E_STREAM_INSUFFICIENT_DATA);
	if (param == CMSG_ENCODED_MESSAGE) {
		BYTE *der;
		size_t dl;
		if (!der_out(m->cms, &der, &dl))
			FAIL(CRYPT_E_BAD_ENCODE);
		int r = blob_out(der, dl, pv, pcb);
		int e = errno;
		free(der);
		errno = e;
		return r;
	}
	if (m->type != CMSG_SIGNED)
		FAIL(CRYPT_E_INVALID_MSG_TYPE);
	STACK_OF(CMS_SignerInfo) *sis = CMS_get0_SignerInfos(m->cms);
	if (param == CMSG_SIGNER_COUNT_PARAM) {
		v = sk_CMS_SignerInfo_num(sis);
		return blob_out((BYTE *)&v, sizeof v, pv, pcb);
	}
	if ((int)index >= sk_CMS_SignerInfo_num(sis))
		FAIL(CRYPT_E_INVALID_INDEX);
	CMS_SignerInfo *si = sk_CMS_SignerInfo_value(sis, index);
	if (param == CMSG_SIGNER_CERT_INFO_PARAM) {
		ASN1_OCTET_STRING *keyid;
		X509_NAME *issuer;
		ASN1_INTEGER *serial;
		if (!CMS_SignerInfo_get0_signer_id(si, &keyid, &issuer, &serial) || !issuer)
			FAIL(CRYPT_E_INVALID_MSG_TYPE);
		return cert_info_out(issuer, serial, pv, pcb);
	}
	extern BOOL signer_info_param(CMS_ContentInfo *cms, CMS_SignerInfo *si, DWORD param, void *pv, DWORD *pcb);
	return signer_info_param(m->cms, si, param, pv, pcb);
}

WINAPI BOOL CryptMsgControl(HCRYPTMSG h, DWORD flags, DWORD type, const void *para)
{
	msg *m = get_msg(h);
	if (!m)
		FAIL(ERROR_INVALID_HANDLE);
	if (type == CMSG_CTRL_DECRYPT) {
		const CMSG_CTRL_DECRYPT_PARA *dp = para;
		prov *p = (prov *)dp->hCryptProv;
		if (!p || p->magic != PROV_MAGIC || !p->key)
			FAIL(NTE_NO_KEY);
		if (m->nrecips < 0 || (int)dp->dwRecipientIndex >= m->nrecips)
			FAIL(CRYPT_E_INVALID_INDEX);
		EVP_PKEY_up_ref(p->key);
		m->dkey = p->key;
		if (p->cert) {
			X509_up_ref(p->cert);
			m->dcert = p->cert;
		}
		m->drecip = dp->dwRecipientIndex;
		if (m->cms && !m->content_set) {
			if (!decrypt_with(m->cms, m->dkey, m->dcert, &m->content, &m->contentlen))
				FAIL(NTE_BAD_DATA);
			m->content_set = 1;
			if (!emit(m, m->content, m->contentlen))
				FAIL(E_FAIL);
		}
		return 1;
	}
	if (!m->cms)
		FAIL(CRYPT_E_STREAM_INSUFFICIENT_DATA);
	if (type == CMSG_CTRL_VERIFY_SIGNATURE) {
		const CERT_INFO *ci = para;
		cert_ctx *c = cert_find_live(ci);
		if (!c)
			FAIL(CRYPT_E_SIGNER_NOT_FOUND);
		STACK_OF(CMS_SignerInfo) *sis = CMS_get0_SignerInfos(m->cms);
		int err = CRYPT_E_SIGNER_NOT_FOUND;
		for (int i = 0; i < sk_CMS_SignerInfo_num(sis); i++) {
			CMS_SignerInfo *si = sk_CMS_SignerInfo_value(sis, i);
			if (CMS_SignerInfo_cert_cmp(si, c->x509) != 0)
				continue;
			err = verify_signer(m->cms, si, c->x509, m->sig ? (m->content ? m->content : (BYTE *)"") : NULL,
			                    m->sig ? m->contentlen : 0);
			break;
		}
		cert_unref(c);
		if (err)
			FAIL(err);
		return 1;
	}
	extern BOOL signer_control(CMS_ContentInfo **pcms, BYTE **enc, size_t *enclen, DWORD type, const void *para);
	if (m->sig)
		return signer_control(&m->cms, &m->sig, &m->siglen, type, para);
	BOOL r = signer_control(&m->cms, &m->data, &m->len, type, para);
	m->cap = m->len;
	return r;
}

STACK_OF(X509) *msg_certs(HCRYPTMSG h)
{
	msg *m = get_msg(h);
	if (!m)
		return NULL;
	if (m->encode) {
		STACK_OF(X509) *r = sk_X509_new_null();
		for (int i = 0; m->certs && i < sk_X509_num(m->certs); i++) {
			X509_up_ref(sk_X509_value(m->certs, i));
			sk_X509_push(r, sk_X509_value(m->certs, i));
		}
		return r;
	}
	if (!m->cms)
		return sk_X509_new_null();
	STACK_OF(X509) *r = CMS_get1_certs(m->cms);
	return r ? r : sk_X509_new_null();
}
