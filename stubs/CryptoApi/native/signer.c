/*
 * Stand-in for the parts of crypt32.dll's message functions that read and change the signers of
 * a decoded signed message (CMSG_CMS_SIGNER_INFO_PARAM, CMSG_SIGNER_AUTH_ATTR_PARAM and
 * CMSG_SIGNER_UNAUTH_ATTR_PARAM of CryptMsgGetParam; CMSG_CTRL_DEL_SIGNER and
 * CMSG_CTRL_ADD_CMS_SIGNER_INFO of CryptMsgControl) and for CryptEncodeObject of PKCS_ATTRIBUTES.
 * Signers are changed in the message's DER encoding, which is then read again with OpenSSL.
 */
#include "wincrypt.h"
#include <stdlib.h>
#include <string.h>
#include <openssl/cms.h>
#include <openssl/err.h>

#define CMSG_SIGNER_AUTH_ATTR_PARAM 9
#define CMSG_SIGNER_UNAUTH_ATTR_PARAM 10
#define CMSG_CMS_SIGNER_INFO_PARAM 39
#define CMSG_CTRL_DEL_SIGNER 7
#define CMSG_CTRL_ADD_CMS_SIGNER_INFO 20
#define PKCS_ATTRIBUTES 22
#define CERT_ID_ISSUER_SERIAL_NUMBER 1
#define CERT_ID_KEY_IDENTIFIER 2

/* ---- a self-contained result: structures and the bytes they point at in one buffer ---- */

typedef struct {
	BYTE *buf;
	size_t len, cap;
	size_t *fix;           /* pairs: offset of a pointer field, offset it points at */
	size_t nfix, capfix;
} packer;

static size_t pk_alloc(packer *p, size_t n)
{
	size_t off = (p->len + 7) & ~(size_t)7;
	if (off + n > p->cap) {
		p->cap = (off + n) * 2 + 256;
		p->buf = realloc(p->buf, p->cap);
	}
	memset(p->buf + p->len, 0, off + n - p->len);
	p->len = off + n;
	return off;
}

static void pk_ptr(packer *p, size_t field, size_t target)
{
	if (p->nfix + 2 > p->capfix) {
		p->capfix = p->capfix * 2 + 32;
		p->fix = realloc(p->fix, p->capfix * sizeof *p->fix);
	}
	p->fix[p->nfix++] = field;
	p->fix[p->nfix++] = target;
}

/* A blob at field offset `field`: its size, and its bytes copied in. */
static void pk_blob(packer *p, size_t field, const BYTE *d, size_t n)
{
	size_t t = pk_alloc(p, n ? n : 1);
	memcpy(p->buf + t, d, n);
	((CRYPT_BLOB *)(p->buf + field))->cbData = (DWORD)n;
	if (n)
		pk_ptr(p, field + offsetof(CRYPT_BLOB, pbData), t);
}

static void pk_str(packer *p, size_t field, const char *s)
{
	size_t n = strlen(s) + 1;
	size_t t = pk_alloc(p, n);
	memcpy(p->buf + t, s, n);
	pk_ptr(p, field, t);
}

static int pk_out(packer *p, void *pv, DWORD *pcb)
{
	DWORD need = (DWORD)p->len;
	int r = 1;
	if (!pv || *pcb < need) {
		*pcb = need;
		if (pv) {
			errno = ERROR_MORE_DATA;
			r = 0;
		}
	} else {
		memcpy(pv, p->buf, p->len);
		for (size_t i = 0; i < p->nfix; i += 2)
			*(BYTE **)((BYTE *)pv + p->fix[i]) = (BYTE *)pv + p->fix[i + 1];
		*pcb = need;
	}
	int e = errno;
	free(p->buf);
	free(p->fix);
	errno = e;
	return r;
}

static void pk_alg(packer *p, size_t field, const X509_ALGOR *alg)
{
	const ASN1_OBJECT *obj;
	int ptype;
	const void *pval;
	char oid[128];
	X509_ALGOR_get0(&obj, &ptype, &pval, alg);
	OBJ_obj2txt(oid, sizeof oid, obj, 1);
	pk_str(p, field + offsetof(CRYPT_ALGORITHM_IDENTIFIER, pszObjId), oid);
	if (ptype != V_ASN1_UNDEF) {
		ASN1_TYPE *t = ASN1_TYPE_new();
		ASN1_TYPE_set1(t, ptype, pval);
		unsigned char *der = NULL;
		int len = i2d_ASN1_TYPE(t, &der);
		if (len > 0)
			pk_blob(p, field + offsetof(CRYPT_ALGORITHM_IDENTIFIER, Parameters), der, len);
		OPENSSL_free(der);
		ASN1_TYPE_free(t);
	}
}

/* CRYPT_ATTRIBUTES at field offset `field` from the signer's signed or unsigned attributes. */
static void pk_attrs(packer *p, size_t field, CMS_SignerInfo *si, int signed_)
{
	int n = signed_ ? CMS_signed_get_attr_count(si) : CMS_unsigned_get_attr_count(si);
	if (n <= 0)
		return;
	size_t arr = pk_alloc(p, n * sizeof(CRYPT_ATTRIBUTE));
	((CRYPT_ATTRIBUTES *)(p->buf + field))->cAttr = n;
	pk_ptr(p, field + offsetof(CRYPT_ATTRIBUTES, rgAttr), arr);
	for (int i = 0; i < n; i++) {
		X509_ATTRIBUTE *a = signed_ ? CMS_signed_get_attr(si, i) : CMS_unsigned_get_attr(si, i);
		size_t at = arr + i * sizeof(CRYPT_ATTRIBUTE);
		char oid[128];
		OBJ_obj2txt(oid, sizeof oid, X509_ATTRIBUTE_get0_object(a), 1);
		pk_str(p, at + offsetof(CRYPT_ATTRIBUTE, pszObjId), oid);
		int nv = X509_ATTRIBUTE_count(a);
		((CRYPT_ATTRIBUTE *)(p->buf + at))->cValue = nv;
		if (nv <= 0)
			continue;
		size_t vals = pk_alloc(p, nv * sizeof(CRYPT_BLOB));
		pk_ptr(p, at + offsetof(CRYPT_ATTRIBUTE, rgValue), vals);
		for (int v = 0; v < nv; v++) {
			unsigned char *der = NULL;
			int len = i2d_ASN1_TYPE(X509_ATTRIBUTE_get0_type(a, v), &der);
			pk_blob(p, vals + v * sizeof(CRYPT_BLOB), der, len > 0 ? len : 0);
			OPENSSL_free(der);
		}
	}
}

BOOL signer_info_param(CMS_ContentInfo *cms, CMS_SignerInfo *si, DWORD param, void *pv, DWORD *pcb)
{
	packer p;
	memset(&p, 0, sizeof p);
	if (param == CMSG_SIGNER_AUTH_ATTR_PARAM || param == CMSG_SIGNER_UNAUTH_ATTR_PARAM) {
		size_t at = pk_alloc(&p, sizeof(CRYPT_ATTRIBUTES));
		pk_attrs(&p, at, si, param == CMSG_SIGNER_AUTH_ATTR_PARAM);
		return pk_out(&p, pv, pcb);
	}
	if (param != CMSG_CMS_SIGNER_INFO_PARAM)
		FAIL(CRYPT_E_INVALID_MSG_TYPE);
	size_t base = pk_alloc(&p, sizeof(CMSG_CMS_SIGNER_INFO));
	CMSG_CMS_SIGNER_INFO *ci = (CMSG_CMS_SIGNER_INFO *)(p.buf + base);
	ASN1_OCTET_STRING *keyid;
	X509_NAME *issuer;
	ASN1_INTEGER *serial;
	CMS_SignerInfo_get0_signer_id(si, &keyid, &issuer, &serial);
	if (issuer) {
		ci->dwVersion = 1;
		ci->SignerId.dwIdChoice = CERT_ID_ISSUER_SERIAL_NUMBER;
		unsigned char *nd = NULL;
		int nl = i2d_X509_NAME(issuer, &nd);
		pk_blob(&p, base + offsetof(CMSG_CMS_SIGNER_INFO, SignerId.u.IssuerSerialNumber.Issuer), nd, nl);
		OPENSSL_free(nd);
		BYTE *sn = malloc(serial->length ? serial->length : 1);
		for (int i = 0; i < serial->length; i++)
			sn[i] = serial->data[serial->length - 1 - i];
		pk_blob(&p, base + offsetof(CMSG_CMS_SIGNER_INFO, SignerId.u.IssuerSerialNumber.SerialNumber), sn, serial->length);
		free(sn);
	} else {
		((CMSG_CMS_SIGNER_INFO *)(p.buf + base))->dwVersion = 3;
		((CMSG_CMS_SIGNER_INFO *)(p.buf + base))->SignerId.dwIdChoice = CERT_ID_KEY_IDENTIFIER;
		pk_blob(&p, base + offsetof(CMSG_CMS_SIGNER_INFO, SignerId.u.KeyId), keyid->data, keyid->length);
	}
	X509_ALGOR *dig, *sig;
	CMS_SignerInfo_get0_algs(si, NULL, NULL, &dig, &sig);
	pk_alg(&p, base + offsetof(CMSG_CMS_SIGNER_INFO, HashAlgorithm), dig);
	pk_alg(&p, base + offsetof(CMSG_CMS_SIGNER_INFO, HashEncryptionAlgorithm), sig);
	ASN1_OCTET_STRING *s = CMS_SignerInfo_get0_signature(si);
	pk_blob(&p, base + offsetof(CMSG_CMS_SIGNER_INFO, EncryptedHash), s->data, s->length);
	pk_attrs(&p, base + offsetof(CMSG_CMS_SIGNER_INFO, AuthAttrs), si, 1);
	pk_attrs(&p, base + offsetof(CMSG_CMS_SIGNER_INFO, UnauthAttrs), si, 0);
	return pk_out(&p, pv, pcb);
}

/* ---- DER writing ---- */

typedef struct { BYTE *b; size_t len, cap; } der;

static void d_put(der *d, const BYTE *p, size_t n)
{
	if (d->len + n > d->cap) {
		d->cap = (d->len + n) * 2 + 64;
		d->b = realloc(d->b, d->cap);
	}
	memcpy(d->b + d->len, p, n);
	d->len += n;
}

static void d_tlv(der *d, int tag, const BYTE *content, size_t n)
{
	BYTE h[6];
	int hl = 0;
	h[hl++] = (BYTE)tag;
	if (n < 0x80)
		h[hl++] = (BYTE)n;
	else {
		int k = n > 0xffffff ? 4 : n > 0xffff ? 3 : n > 0xff ? 2 : 1;
		h[hl++] = 0x80 | k;
		for (int i = k - 1; i >= 0; i--)
			h[hl++] = (BYTE)(n >> (8 * i));
	}
	d_put(d, h, hl);
	d_put(d, content, n);
}

static int d_oid(der *d, const char *oid)
{
	ASN1_OBJECT *o = OBJ_txt2obj(oid, 1);
	if (!o)
		return 0;
	unsigned char *e = NULL;
	int n = i2d_ASN1_OBJECT(o, &e);
	d_put(d, e, n);
	OPENSSL_free(e);
	ASN1_OBJECT_free(o);
	return 1;
}

static int d_alg(der *d, const CRYPT_ALGORITHM_IDENTIFIER *a)
{
	der in = { 0 };
	if (!a->pszObjId || !d_oid(&in, a->pszObjId)) {
		free(in.b);
		return 0;
	}
	if (a->Parameters.cbData)
		d_put(&in, a->Parameters.pbData, a->Parameters.cbData);
	d_tlv(d, 0x30, in.b, in.len);
	free(in.b);
	return 1;
}

static int cmp_enc(const void *a, const void *b)
{
	const der *x = a, *y = b;
	size_t n = x->len < y->len ? x->len : y->len;
	int c = memcmp(x->b, y->b, n);
	return c ? c : (x->len > y->len) - (x->len < y->len);
}

/* The DER SET OF Attribute of the attributes, with the given tag (0x31, or 0xa0/0xa1 in a signer). */
static int d_attrs(der *d, int tag, const CRYPT_ATTRIBUTES *attrs)
{
	der *items = calloc(attrs->cAttr ? attrs->cAttr : 1, sizeof(der));
	int ok = 1;
	for (DWORD i = 0; i < attrs->cAttr && ok; i++) {
		const CRYPT_ATTRIBUTE *a = &attrs->rgAttr[i];
		der in = { 0 }, vals = { 0 };
		ok = d_oid(&in, a->pszObjId);
		for (DWORD v = 0; v < a->cValue; v++)
			d_put(&vals, a->rgValue[v].pbData, a->rgValue[v].cbData);
		d_tlv(&in, 0x31, vals.b, vals.len);
		d_tlv(&items[i], 0x30, in.b, in.len);
		free(in.b);
		free(vals.b);
	}
	qsort(items, attrs->cAttr, sizeof(der), cmp_enc);
	der set = { 0 };
	for (DWORD i = 0; i < attrs->cAttr; i++) {
		d_put(&set, items[i].b, items[i].len);
		free(items[i].b);
	}
	free(items);
	d_tlv(d, tag, set.b, set.len);
	free(set.b);
	return ok;
}

WINAPI BOOL CryptEncodeObject(DWORD enc, const char *type, const void *info, BYTE *out, DWORD *pcb)
{
	if ((uintptr_t)type != PKCS_ATTRIBUTES)
		FAIL(CRYPT_E_BAD_ENCODE);
	der d = { 0 };
	if (!d_attrs(&d, 0x31, info)) {
		free(d.b);
		FAIL(CRYPT_E_BAD_ENCODE);
	}
	int r = blob_out(d.b, d.len, out, pcb);
	int e = errno;
	free(d.b);
	errno = e;
	return r;
}

/* ---- changing the signers in the encoding ---- */

static int tlv_read(const BYTE *p, size_t avail, int *tag, size_t *hl, size_t *cl)
{
	if (avail < 2 || p[1] == 0x80)
		return 0;
	*tag = p[0];
	if (p[1] < 0x80) {
		*hl = 2;
		*cl = p[1];
	} else {
		int k = p[1] & 0x7f;
		if (k > 4 || avail < (size_t)(2 + k))
			return 0;
		*cl = 0;
		for (int i = 0; i < k; i++)
			*cl = (*cl << 8) | p[2 + i];
		*hl = 2 + k;
	}
	return *hl + *cl <= avail;
}

/* Splits a signed message's DER encoding into what comes before its signerInfos (inside the
 * SignedData) and the signerInfos themselves. */
static int split_signed(const BYTE *enc, size_t len, const BYTE **sd, size_t *sdlen, const BYTE **sis, size_t *sislen)
{
	int tag;
	size_t hl, cl, off = 0;
	if (!tlv_read(enc, len, &tag, &hl, &cl) || tag != 0x30) return 0;
	off = hl;
	if (!tlv_read(enc + off, len - off, &tag, &hl, &cl) || tag != 0x06) return 0;
	off += hl + cl;
	if (!tlv_read(enc + off, len - off, &tag, &hl, &cl) || tag != 0xa0) return 0;
	off += hl;
	if (!tlv_read(enc + off, len - off, &tag, &hl, &cl) || tag != 0x30) return 0;
	off += hl;
	size_t end = off + cl, start = off, last = off;
	while (off < end) {
		if (!tlv_read(enc + off, end - off, &tag, &hl, &cl)) return 0;
		last = off;
		off += hl + cl;
	}
	if (enc[last] != 0x31)
		return 0;
	*sd = enc + start;
	*sdlen = last - start;
	tlv_read(enc + last, end - last, &tag, &hl, &cl);
	*sis = enc + last + hl;
	*sislen = cl;
	return 1;
}

static int d_signer(der *d, const CMSG_CMS_SIGNER_INFO *si)
{
	der in = { 0 }, sid = { 0 };
	BYTE v = si->SignerId.dwIdChoice == CERT_ID_KEY_IDENTIFIER ? 3 : 1;
	d_tlv(&in, 0x02, &v, 1);
	if (si->SignerId.dwIdChoice == CERT_ID_KEY_IDENTIFIER)
		d_tlv(&in, 0x80, si->SignerId.u.KeyId.pbData, si->SignerId.u.KeyId.cbData);
	else {
		const CERT_ISSUER_SERIAL_NUMBER *is = &si->SignerId.u.IssuerSerialNumber;
		d_put(&sid, is->Issuer.pbData, is->Issuer.cbData);
		BYTE *sn = malloc(is->SerialNumber.cbData ? is->SerialNumber.cbData : 1);
		for (DWORD i = 0; i < is->SerialNumber.cbData; i++)
			sn[i] = is->SerialNumber.pbData[is->SerialNumber.cbData - 1 - i];
		d_tlv(&sid, 0x02, sn, is->SerialNumber.cbData);
		free(sn);
		d_tlv(&in, 0x30, sid.b, sid.len);
	}
	int ok = d_alg(&in, &si->HashAlgorithm);
	if (si->AuthAttrs.cAttr)
		ok = ok && d_attrs(&in, 0xa0, &si->AuthAttrs);
	ok = ok && d_alg(&in, &si->HashEncryptionAlgorithm);
	d_tlv(&in, 0x04, si->EncryptedHash.pbData, si->EncryptedHash.cbData);
	if (si->UnauthAttrs.cAttr)
		ok = ok && d_attrs(&in, 0xa1, &si->UnauthAttrs);
	d_tlv(d, 0x30, in.b, in.len);
	free(in.b);
	free(sid.b);
	return ok;
}

/* Removes signer `del` (when >= 0) and adds `add` (when given) as the last signer; the new
 * encoding replaces *enc and is read into *pcms. */
BOOL signer_control(CMS_ContentInfo **pcms, BYTE **enc, size_t *enclen, DWORD type, const void *para)
{
	int del = -1;
	const CMSG_CMS_SIGNER_INFO *add = NULL;
	if (type == CMSG_CTRL_DEL_SIGNER)
		del = (int)*(const DWORD *)para;
	else if (type == CMSG_CTRL_ADD_CMS_SIGNER_INFO)
		add = para;
	else
		FAIL(ERROR_INVALID_PARAMETER);
	const BYTE *sd, *sis;
	size_t sdlen, sislen;
	if (!split_signed(*enc, *enclen, &sd, &sdlen, &sis, &sislen))
		FAIL(CRYPT_E_INVALID_MSG_TYPE);
	der set = { 0 };
	size_t off = 0;
	int index = 0, found = del < 0;
	while (off < sislen) {
		int tag;
		size_t hl, cl;
		if (!tlv_read(sis + off, sislen - off, &tag, &hl, &cl)) {
			free(set.b);
			FAIL(CRYPT_E_ASN1_BADTAG);
		}
		if (index == del)
			found = 1;
		else
			d_put(&set, sis + off, hl + cl);
		off += hl + cl;
		index++;
	}
	if (!found) {
		free(set.b);
		FAIL(CRYPT_E_INVALID_INDEX);
	}
	if (add && !d_signer(&set, add)) {
		free(set.b);
		FAIL(CRYPT_E_BAD_ENCODE);
	}
	der body = { 0 }, sdseq = { 0 }, explicit0 = { 0 }, ci = { 0 };
	d_put(&body, sd, sdlen);
	d_tlv(&body, 0x31, set.b, set.len);
	d_tlv(&sdseq, 0x30, body.b, body.len);
	d_oid(&explicit0, "1.2.840.113549.1.7.2");
	d_tlv(&explicit0, 0xa0, sdseq.b, sdseq.len);
	d_tlv(&ci, 0x30, explicit0.b, explicit0.len);
	free(set.b);
	free(body.b);
	free(sdseq.b);
	free(explicit0.b);
	const unsigned char *p = ci.b;
	CMS_ContentInfo *cms = d2i_CMS_ContentInfo(NULL, &p, (long)ci.len);
	ERR_clear_error();
	if (!cms) {
		free(ci.b);
		FAIL(CRYPT_E_BAD_ENCODE);
	}
	CMS_ContentInfo_free(*pcms);
	*pcms = cms;
	free(*enc);
	*enc = ci.b;
	*enclen = ci.len;
	return 1;
}
