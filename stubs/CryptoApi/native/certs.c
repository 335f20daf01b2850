/*
 * Stand-in for crypt32.dll's certificate functions (Windows CryptoAPI): certificate contexts,
 * certificate stores (system stores MY, AddressBook, Root, CA of the current user and the local
 * machine kept as folders of certificate and key files), names, properties, OID information and
 * the decoding of the objects the program decodes. Built on OpenSSL.
 */
#define _GNU_SOURCE
#include "wincrypt.h"
#include <stdlib.h>
#include <string.h>
#include <stdio.h>
#include <strings.h>
#include <ctype.h>
#include <dirent.h>
#include <pthread.h>
#include <sys/stat.h>
#include <unistd.h>
#include <openssl/pem.h>
#include <openssl/x509v3.h>
#include <openssl/err.h>
#include <openssl/engine.h>
#include <openssl/sha.h>
#include <openssl/md5.h>

static pthread_mutex_t live_lock = PTHREAD_MUTEX_INITIALIZER;
static cert_ctx *live_head;
static pthread_once_t init_once = PTHREAD_ONCE_INIT;

static void do_init(void)
{
	OPENSSL_init_crypto(OPENSSL_INIT_LOAD_CONFIG, NULL);
	ENGINE_load_builtin_engines();
	ENGINE *e = ENGINE_by_id("gost");
	if (e) {
		if (ENGINE_init(e))
			ENGINE_set_default(e, ENGINE_METHOD_ALL);
		ENGINE_free(e);
	}
	ERR_clear_error();
}

void standin_init(void)
{
	pthread_once(&init_once, do_init);
}

const char *standin_dir(void)
{
	static char buf[4096];
	const char *d = getenv("CRYPTOAPI_STANDIN_DIR");
	if (d && *d)
		return d;
	const char *home = getenv("HOME");
	snprintf(buf, sizeof buf, "%s/.cryptoapi-standin", home ? home : "/tmp");
	return buf;
}

int blob_out(const BYTE *data, DWORD len, BYTE *out, DWORD *pcb)
{
	if (!out) {
		*pcb = len;
		return 1;
	}
	if (*pcb < len) {
		*pcb = len;
		FAIL(ERROR_MORE_DATA);
	}
	memcpy(out, data, len);
	*pcb = len;
	return 1;
}

static BYTE *dup_bytes(const void *p, size_t n)
{
	BYTE *r = malloc(n ? n : 1);
	if (n)
		memcpy(r, p, n);
	return r;
}

static void set_blob_der(CRYPT_BLOB *b, unsigned char *der, int len)
{
	b->cbData = len > 0 ? len : 0;
	b->pbData = len > 0 ? der : NULL;
}

static char *oid_text(const ASN1_OBJECT *o)
{
	char buf[128];
	OBJ_obj2txt(buf, sizeof buf, o, 1);
	return strdup(buf);
}

static void set_alg(CRYPT_ALGORITHM_IDENTIFIER *a, const X509_ALGOR *alg)
{
	const ASN1_OBJECT *obj;
	int ptype;
	const void *pval;
	X509_ALGOR_get0(&obj, &ptype, &pval, alg);
	a->pszObjId = oid_text(obj);
	a->Parameters.cbData = 0;
	a->Parameters.pbData = NULL;
	if (ptype != V_ASN1_UNDEF) {
		ASN1_TYPE *t = ASN1_TYPE_new();
		ASN1_TYPE_set1(t, ptype, pval);
		unsigned char *der = NULL;
		int len = i2d_ASN1_TYPE(t, &der);
		set_blob_der(&a->Parameters, der, len);
		ASN1_TYPE_free(t);
	}
}

/* ASN1_TIME to FILETIME (100 ns since 1601-01-01 UTC). */
static void set_time(FILETIME *ft, const ASN1_TIME *t)
{
	struct tm tm;
	memset(&tm, 0, sizeof tm);
	ASN1_TIME_to_tm(t, &tm);
	long long secs = (long long)timegm(&tm);
	uint64_t v = (uint64_t)(secs + 11644473600LL) * 10000000ULL;
	ft->dwLowDateTime = (DWORD)v;
	ft->dwHighDateTime = (DWORD)(v >> 32);
}

static void live_add(cert_ctx *c)
{
	pthread_mutex_lock(&live_lock);
	c->next_live = live_head;
	c->prev_live = NULL;
	if (live_head)
		live_head->prev_live = c;
	live_head = c;
	pthread_mutex_unlock(&live_lock);
}

static void live_remove(cert_ctx *c)
{
	pthread_mutex_lock(&live_lock);
	if (c->prev_live)
		c->prev_live->next_live = c->next_live;
	else
		live_head = c->next_live;
	if (c->next_live)
		c->next_live->prev_live = c->prev_live;
	pthread_mutex_unlock(&live_lock);
}

cert_ctx *cert_from_x509(X509 *x)
{
	standin_init();
	cert_ctx *c = calloc(1, sizeof *c);
	c->x509 = x;
	c->refs = 1;
	unsigned char *der = NULL;
	int len = i2d_X509(x, &der);
	c->pub.dwCertEncodingType = 0x10001;
	c->pub.pbCertEncoded = der;
	c->pub.cbCertEncoded = len;
	c->pub.pCertInfo = &c->info;
	CERT_INFO *ci = &c->info;
	ci->dwVersion = X509_get_version(x);
	/* serial number: little-endian, as Windows keeps it */
	const ASN1_INTEGER *sn = X509_get0_serialNumber(x);
	ci->SerialNumber.cbData = sn->length;
	ci->SerialNumber.pbData = malloc(sn->length ? sn->length : 1);
	for (int i = 0; i < sn->length; i++)
		ci->SerialNumber.pbData[i] = sn->data[sn->length - 1 - i];
	set_alg(&ci->SignatureAlgorithm, X509_get0_tbs_sigalg(x));
	unsigned char *nd = NULL;
	len = i2d_X509_NAME(X509_get_issuer_name(x), &nd);
	set_blob_der(&ci->Issuer, nd, len);
	nd = NULL;
	len = i2d_X509_NAME(X509_get_subject_name(x), &nd);
	set_blob_der(&ci->Subject, nd, len);
	set_time(&ci->NotBefore, X509_get0_notBefore(x));
	set_time(&ci->NotAfter, X509_get0_notAfter(x));
	X509_PUBKEY *pk = X509_get_X509_PUBKEY(x);
	X509_ALGOR *pa;
	const unsigned char *kbytes;
	int klen;
	X509_PUBKEY_get0_param(NULL, &kbytes, &klen, &pa, pk);
	set_alg(&ci->SubjectPublicKeyInfo.Algorithm, pa);
	ci->SubjectPublicKeyInfo.PublicKey.cbData = klen;
	ci->SubjectPublicKeyInfo.PublicKey.pbData = dup_bytes(kbytes, klen);
	int n = X509_get_ext_count(x);
	ci->cExtension = n;
	ci->rgExtension = calloc(n ? n : 1, sizeof(CERT_EXTENSION));
	for (int i = 0; i < n; i++) {
		X509_EXTENSION *e = X509_get_ext(x, i);
		ci->rgExtension[i].pszObjId = oid_text(X509_EXTENSION_get_object(e));
		ci->rgExtension[i].fCritical = X509_EXTENSION_get_critical(e);
		ASN1_OCTET_STRING *v = X509_EXTENSION_get_data(e);
		ci->rgExtension[i].Value.cbData = v->length;
		ci->rgExtension[i].Value.pbData = dup_bytes(v->data, v->length);
	}
	live_add(c);
	return c;
}

cert_ctx *cert_from_der(const BYTE *der, DWORD len)
{
	standin_init();
	const unsigned char *p = der;
	X509 *x = d2i_X509(NULL, &p, len);
	if (!x) {
		BIO *b = BIO_new_mem_buf(der, len);
		x = PEM_read_bio_X509(b, NULL, NULL, NULL);
		BIO_free(b);
	}
	ERR_clear_error();
	if (!x)
		return NULL;
	return cert_from_x509(x);
}

cert_ctx *cert_ref(cert_ctx *c)
{
	__atomic_add_fetch(&c->refs, 1, __ATOMIC_SEQ_CST);
	return c;
}

static void free_alg(CRYPT_ALGORITHM_IDENTIFIER *a)
{
	free(a->pszObjId);
	OPENSSL_free(a->Parameters.pbData);
}

void cert_unref(cert_ctx *c)
{
	if (!c || __atomic_sub_fetch(&c->refs, 1, __ATOMIC_SEQ_CST) > 0)
		return;
	live_remove(c);
	CERT_INFO *ci = &c->info;
	free(ci->SerialNumber.pbData);
	free_alg(&ci->SignatureAlgorithm);
	OPENSSL_free(ci->Issuer.pbData);
	OPENSSL_free(ci->Subject.pbData);
	free_alg(&ci->SubjectPublicKeyInfo.Algorithm);
	free(ci->SubjectPublicKeyInfo.PublicKey.pbData);
	for (DWORD i = 0; i < ci->cExtension; i++) {
		free(ci->rgExtension[i].pszObjId);
		free(ci->rgExtension[i].Value.pbData);
	}
	free(ci->rgExtension);
	OPENSSL_free(c->pub.pbCertEncoded);
	X509_free(c->x509);
	free(c->key_path);
	free(c->file_path);
	EVP_PKEY_free(c->mem_key);
	free(c);
}

static int blob_eq(const CRYPT_BLOB *a, const CRYPT_BLOB *b)
{
	return a->cbData == b->cbData && (a->cbData == 0 || memcmp(a->pbData, b->pbData, a->cbData) == 0);
}

/* Two CERT_INFOs name the same certificate when issuer and serial number match. */
int cert_info_matches(const CERT_INFO *a, const CERT_INFO *b)
{
	if (!blob_eq(&a->Issuer, &b->Issuer))
		return 0;
	/* serial numbers compare without the high zero bytes */
	DWORD la = a->SerialNumber.cbData, lb = b->SerialNumber.cbData;
	while (la > 1 && a->SerialNumber.pbData[la - 1] == 0)
		la--;
	while (lb > 1 && b->SerialNumber.pbData[lb - 1] == 0)
		lb--;
	return la == lb && memcmp(a->SerialNumber.pbData, b->SerialNumber.pbData, la) == 0;
}

/* The context whose CERT_INFO a caller's copy was taken from (or one with the same issuer and serial). */
cert_ctx *cert_find_live(const CERT_INFO *info)
{
	cert_ctx *found = NULL;
	pthread_mutex_lock(&live_lock);
	for (cert_ctx *c = live_head; c; c = c->next_live)
		if (c->info.SerialNumber.pbData == info->SerialNumber.pbData || cert_info_matches(&c->info, info)) {
			found = cert_ref(c);
			break;
		}
	pthread_mutex_unlock(&live_lock);
	return found;
}

EVP_PKEY *cert_load_key(cert_ctx *c)
{
	if (c->mem_key) {
		EVP_PKEY_up_ref(c->mem_key);
		return c->mem_key;
	}
	if (!c->key_path)
		return NULL;
	standin_init();
	FILE *f = fopen(c->key_path, "r");
	if (!f)
		return NULL;
	EVP_PKEY *k = PEM_read_PrivateKey(f, NULL, NULL, NULL);
	fclose(f);
	ERR_clear_error();
	return k;
}

/* ---- contexts ---- */

WINAPI const CERT_CONTEXT *CertCreateCertificateContext(DWORD enc, const BYTE *pb, DWORD cb)
{
	cert_ctx *c = cert_from_der(pb, cb);
	if (!c) {
		errno = CRYPT_E_ASN1_BADTAG;
		return NULL;
	}
	return &c->pub;
}

WINAPI const CERT_CONTEXT *CertDuplicateCertificateContext(const CERT_CONTEXT *p)
{
	if (p)
		cert_ref((cert_ctx *)p);
	return p;
}

WINAPI BOOL CertFreeCertificateContext(const CERT_CONTEXT *p)
{
	if (p)
		cert_unref((cert_ctx *)p);
	return 1;
}

WINAPI BOOL CertCompareCertificate(DWORD enc, const CERT_INFO *a, const CERT_INFO *b)
{
	return cert_info_matches(a, b);
}

/* ---- stores ---- */

WINAPI const CRL_CONTEXT *CertCreateCRLContext(DWORD enc, const BYTE *pb, DWORD cb);
WINAPI BOOL CertFreeCRLContext(const CRL_CONTEXT *p);
static void mkdirs(const char *path);

store *store_new(const char *dir, int readonly)
{
	store *s = calloc(1, sizeof *s);
	s->magic = STORE_MAGIC;
	s->dir = dir ? strdup(dir) : NULL;
	s->readonly = readonly;
	s->refs = 1;
	return s;
}

void store_add(store *s, cert_ctx *c)
{
	if (s->count == s->cap) {
		s->cap = s->cap ? s->cap * 2 : 8;
		s->certs = realloc(s->certs, s->cap * sizeof *s->certs);
	}
	c->pub.hCertStore = s;
	s->certs[s->count++] = c;
}

static int has_ext(const char *name, const char *ext)
{
	size_t n = strlen(name), e = strlen(ext);
	return n > e && strcasecmp(name + n - e, ext) == 0;
}

static void store_load_crl(store *s, const char *name);

static void store_load_dir(store *s)
{
	DIR *d = opendir(s->dir);
	if (!d)
		return;
	struct dirent *de;
	while ((de = readdir(d))) {
		const char *n = de->d_name;
		if (has_ext(n, ".crl")) {
			store_load_crl(s, n);
			continue;
		}
		if (!(has_ext(n, ".cer") || has_ext(n, ".crt") || has_ext(n, ".der") || has_ext(n, ".pem")))
			continue;
		char path[4096];
		snprintf(path, sizeof path, "%s/%s", s->dir, n);
		FILE *f = fopen(path, "rb");
		if (!f)
			continue;
		BYTE *buf = NULL;
		size_t len = 0, cap = 0, r;
		do {
			if (len == cap)
				buf = realloc(buf, cap = cap ? cap * 2 : 4096);
			r = fread(buf + len, 1, cap - len, f);
			len += r;
		} while (r > 0);
		fclose(f);
		cert_ctx *c = cert_from_der(buf, len);
		free(buf);
		if (!c)
			continue;
		c->file_path = strdup(path);
		char kp[4096];
		snprintf(kp, sizeof kp, "%s", path);
		strcpy(strrchr(kp, '.'), ".key");
		if (access(kp, R_OK) == 0)
			c->key_path = strdup(kp);
		store_add(s, c);
	}
	closedir(d);
}

static void mkdirs(const char *path)
{
	char tmp[4096];
	snprintf(tmp, sizeof tmp, "%s", path);
	for (char *p = tmp + 1; *p; p++)
		if (*p == '/') {
			*p = 0;
			mkdir(tmp, 0700);
			*p = '/';
		}
	mkdir(tmp, 0700);
}

STACK_OF(X509) *msg_certs(HCRYPTMSG msg);

#define CERT_STORE_PROV_MSG 1
#define CERT_STORE_PROV_MEMORY 2
#define CERT_STORE_PROV_SYSTEM_W 10
#define CERT_STORE_OPEN_EXISTING_FLAG 0x4000
#define CERT_STORE_READONLY_FLAG 0x8000

WINAPI HCERTSTORE CertOpenStore(const char *provider, DWORD enc, HCRYPTPROV hprov, DWORD flags, const void *para)
{
	standin_init();
	uintptr_t kind = (uintptr_t)provider;
	if (kind == CERT_STORE_PROV_MEMORY)
		return store_new(NULL, 0);
	if (kind == CERT_STORE_PROV_MSG) {
		STACK_OF(X509) *certs = msg_certs((HCRYPTMSG)para);
		if (!certs) {
			errno = ERROR_INVALID_HANDLE;
			return NULL;
		}
		store *s = store_new(NULL, 0);
		for (int i = 0; i < sk_X509_num(certs); i++) {
			X509 *x = sk_X509_value(certs, i);
			X509_up_ref(x);
			store_add(s, cert_from_x509(x));
		}
		sk_X509_pop_free(certs, X509_free);
		return s;
	}
	if (kind != CERT_STORE_PROV_SYSTEM_W || !para) {
		errno = ERROR_INVALID_PARAMETER;
		return NULL;
	}
	/* system store: the location in the high word, the name as UTF-16 */
	const char *loc;
	switch ((flags >> 16) & 0xff) {
	case 1: loc = "user"; break;
	case 2: loc = "machine"; break;
	default: errno = ERROR_INVALID_PARAMETER; return NULL;
	}
	char name[256];
	const WCHAR *w = para;
	size_t i = 0;
	for (; w[i] && i < sizeof name - 1; i++)
		name[i] = (char)tolower(w[i] < 128 ? w[i] : '_');
	name[i] = 0;
	char dir[4096];
	snprintf(dir, sizeof dir, "%s/%s/%s", standin_dir(), loc, name);
	struct stat st;
	if (stat(dir, &st) != 0) {
		/* the predefined system stores always exist */
		static const char *const predefined[] = { "my", "root", "ca", "addressbook", "trust", "disallowed", NULL };
		int known = 0;
		for (int k = 0; predefined[k]; k++)
			known |= strcmp(name, predefined[k]) == 0;
		if ((flags & CERT_STORE_OPEN_EXISTING_FLAG) && !known) {
			errno = 2; /* ERROR_FILE_NOT_FOUND */
			return NULL;
		}
		if (!(flags & CERT_STORE_READONLY_FLAG))
			mkdirs(dir);
	}
	store *s = store_new(dir, (flags & CERT_STORE_READONLY_FLAG) != 0);
	store_load_dir(s);
	return s;
}

WINAPI BOOL CertCloseStore(HCERTSTORE h, DWORD flags)
{
	store *s = h;
	if (!s || s->magic != STORE_MAGIC)
		return 1;
	s->magic = 0;
	for (int i = 0; i < s->count; i++) {
		s->certs[i]->pub.hCertStore = NULL;
		cert_unref(s->certs[i]);
	}
	free(s->certs);
	for (int i = 0; i < s->ncrls; i++)
		CertFreeCRLContext(s->crls[i]);
	free(s->crls);
	free(s->dir);
	free(s);
	return 1;
}

static int store_index(store *s, const CERT_CONTEXT *p)
{
	for (int i = 0; i < s->count; i++)
		if (&s->certs[i]->pub == p)
			return i;
	return -1;
}

WINAPI const CERT_CONTEXT *CertEnumCertificatesInStore(HCERTSTORE h, const CERT_CONTEXT *prev)
{
	store *s = h;
	int start = 0;
	if (prev) {
		int i = store_index(s, prev);
		start = i + 1;
		CertFreeCertificateContext(prev);
		if (i < 0)
			start = s->count;
	}
	if (start >= s->count) {
		errno = CRYPT_E_NOT_FOUND;
		return NULL;
	}
	return &cert_ref(s->certs[start])->pub;
}

#define CERT_FIND_ANY 0
#define CERT_FIND_SHA1_HASH (1 << 16)
#define CERT_FIND_SUBJECT_CERT (11 << 16)
#define CERT_FIND_EXISTING (13 << 16)

WINAPI const CERT_CONTEXT *CertFindCertificateInStore(HCERTSTORE h, DWORD enc, DWORD findFlags, DWORD type,
                                                      const void *para, const CERT_CONTEXT *prev)
{
	store *s = h;
	int start = 0;
	if (prev) {
		int i = store_index(s, prev);
		start = i < 0 ? s->count : i + 1;
		CertFreeCertificateContext(prev);
	}
	for (int i = start; i < s->count; i++) {
		cert_ctx *c = s->certs[i];
		int match = 0;
		switch (type) {
		case CERT_FIND_ANY:
			match = 1;
			break;
		case CERT_FIND_EXISTING: {
			const CERT_CONTEXT *o = para;
			match = o->cbCertEncoded == c->pub.cbCertEncoded &&
			        memcmp(o->pbCertEncoded, c->pub.pbCertEncoded, o->cbCertEncoded) == 0;
			break;
		}
		case CERT_FIND_SUBJECT_CERT:
			match = cert_info_matches(para, &c->info);
			break;
		case CERT_FIND_SHA1_HASH: {
			const CRYPT_BLOB *b = para;
			unsigned char md[20];
			SHA1(c->pub.pbCertEncoded, c->pub.cbCertEncoded, md);
			match = b->cbData == 20 && memcmp(b->pbData, md, 20) == 0;
			break;
		}
		default:
			errno = ERROR_INVALID_PARAMETER;
			return NULL;
		}
		if (match)
			return &cert_ref(c)->pub;
	}
	errno = CRYPT_E_NOT_FOUND;
	return NULL;
}

WINAPI const CERT_CONTEXT *CertGetSubjectCertificateFromStore(HCERTSTORE h, DWORD enc, const CERT_INFO *id)
{
	return CertFindCertificateInStore(h, enc, 0, CERT_FIND_SUBJECT_CERT, id, NULL);
}

#define CERT_STORE_ADD_NEW 1
#define CERT_STORE_ADD_USE_EXISTING 2

static int store_write(store *s, cert_ctx *c)
{
	if (!s->dir)
		return 1;
	if (s->readonly)
		return 0;
	unsigned char md[20];
	SHA1(c->pub.pbCertEncoded, c->pub.cbCertEncoded, md);
	char path[4096];
	int n = snprintf(path, sizeof path, "%s/", s->dir);
	for (int i = 0; i < 20; i++)
		n += snprintf(path + n, sizeof path - n, "%02x", md[i]);
	snprintf(path + n, sizeof path - n, ".cer");
	mkdirs(s->dir);
	FILE *f = fopen(path, "wb");
	if (!f)
		return 0;
	fwrite(c->pub.pbCertEncoded, 1, c->pub.cbCertEncoded, f);
	fclose(f);
	c->file_path = strdup(path);
	if (c->mem_key && !c->key_path) {
		/* a key made here goes beside its certificate */
		strcpy(strrchr(path, '.'), ".key");
		FILE *k = fopen(path, "w");
		if (k) {
			chmod(path, 0600);
			PEM_write_PrivateKey(k, c->mem_key, NULL, NULL, 0, NULL, NULL);
			fclose(k);
			c->key_path = strdup(path);
		}
	}
	return 1;
}

WINAPI BOOL CertAddCertificateContextToStore(HCERTSTORE h, const CERT_CONTEXT *p, DWORD disposition,
                                             const CERT_CONTEXT **out)
{
	store *s = h;
	if (disposition != 4 /* ALWAYS */) {
		const CERT_CONTEXT *existing = CertFindCertificateInStore(h, 0, 0, CERT_FIND_EXISTING, p, NULL);
		if (existing) {
			if (disposition == CERT_STORE_ADD_NEW) {
				CertFreeCertificateContext(existing);
				FAIL(CRYPT_E_EXISTS);
			}
			if (out)
				*out = existing;
			else
				CertFreeCertificateContext(existing);
			return 1;
		}
	}
	cert_ctx *src = (cert_ctx *)p;
	cert_ctx *c = cert_from_der(p->pbCertEncoded, p->cbCertEncoded);
	if (src->key_path)
		c->key_path = strdup(src->key_path);
	if (src->mem_key) {
		EVP_PKEY_up_ref(src->mem_key);
		c->mem_key = src->mem_key;
	}
	if (!store_write(s, c)) {
		cert_unref(c);
		FAIL(5); /* ERROR_ACCESS_DENIED */
	}
	store_add(s, c);
	if (out)
		*out = &cert_ref(c)->pub;
	return 1;
}

WINAPI BOOL CertDeleteCertificateFromStore(const CERT_CONTEXT *p)
{
	cert_ctx *c = (cert_ctx *)p;
	store *s = p->hCertStore;
	if (s && s->magic == STORE_MAGIC) {
		if (s->dir && s->readonly) {
			cert_unref(c);
			FAIL(5);
		}
		int i = store_index(s, p);
		if (i >= 0) {
			if (c->file_path)
				unlink(c->file_path);
			memmove(s->certs + i, s->certs + i + 1, (s->count - i - 1) * sizeof *s->certs);
			s->count--;
			c->pub.hCertStore = NULL;
			cert_unref(c); /* the store's reference */
		}
	}
	cert_unref(c);
	return 1;
}

/* ---- CRLs: the stores hold none; a CRL context is made from its encoding ---- */

typedef struct {
	DWORD dwVersion;
	CRYPT_ALGORITHM_IDENTIFIER SignatureAlgorithm;
	CRYPT_BLOB Issuer;
	FILETIME ThisUpdate;
	FILETIME NextUpdate;
	DWORD cCRLEntry;
	void *rgCRLEntry;
	DWORD cExtension;
	CERT_EXTENSION *rgExtension;
} CRL_INFO;
typedef struct { CRYPT_BLOB SerialNumber; FILETIME RevocationDate; DWORD cExtension; CERT_EXTENSION *rgExtension; } CRL_ENTRY;
typedef struct { CRL_CONTEXT pub; CRL_INFO info; int refs; } crl_ctx;

WINAPI const CRL_CONTEXT *CertCreateCRLContext(DWORD enc, const BYTE *pb, DWORD cb)
{
	standin_init();
	const unsigned char *p = pb;
	X509_CRL *crl = d2i_X509_CRL(NULL, &p, cb);
	if (!crl) {
		errno = CRYPT_E_ASN1_BADTAG;
		return NULL;
	}
	crl_ctx *c = calloc(1, sizeof *c);
	c->refs = 1;
	c->pub.dwCertEncodingType = enc;
	c->pub.pbCrlEncoded = dup_bytes(pb, cb);
	c->pub.cbCrlEncoded = cb;
	c->pub.pCrlInfo = &c->info;
	c->info.dwVersion = X509_CRL_get_version(crl);
	const ASN1_BIT_STRING *crlsig;
	const X509_ALGOR *crlalg;
	X509_CRL_get0_signature(crl, &crlsig, &crlalg);
	set_alg(&c->info.SignatureAlgorithm, crlalg);
	unsigned char *nd = NULL;
	int len = i2d_X509_NAME(X509_CRL_get_issuer(crl), &nd);
	set_blob_der(&c->info.Issuer, nd, len);
	set_time(&c->info.ThisUpdate, X509_CRL_get0_lastUpdate(crl));
	if (X509_CRL_get0_nextUpdate(crl))
		set_time(&c->info.NextUpdate, X509_CRL_get0_nextUpdate(crl));
	STACK_OF(X509_REVOKED) *rev = X509_CRL_get_REVOKED(crl);
	int n = sk_X509_REVOKED_num(rev);
	CRL_ENTRY *entries = calloc(n > 0 ? n : 1, sizeof(CRL_ENTRY));
	for (int i = 0; i < n; i++) {
		X509_REVOKED *r = sk_X509_REVOKED_value(rev, i);
		const ASN1_INTEGER *sn = X509_REVOKED_get0_serialNumber(r);
		entries[i].SerialNumber.cbData = sn->length;
		entries[i].SerialNumber.pbData = malloc(sn->length ? sn->length : 1);
		for (int j = 0; j < sn->length; j++)
			entries[i].SerialNumber.pbData[j] = sn->data[sn->length - 1 - j];
		set_time(&entries[i].RevocationDate, X509_REVOKED_get0_revocationDate(r));
	}
	c->info.cCRLEntry = n > 0 ? n : 0;
	c->info.rgCRLEntry = entries;
	const STACK_OF(X509_EXTENSION) *exts = X509_CRL_get0_extensions(crl);
	n = sk_X509_EXTENSION_num(exts);
	c->info.cExtension = n > 0 ? n : 0;
	c->info.rgExtension = calloc(n > 0 ? n : 1, sizeof(CERT_EXTENSION));
	for (int i = 0; i < n; i++) {
		X509_EXTENSION *e = sk_X509_EXTENSION_value(exts, i);
		c->info.rgExtension[i].pszObjId = oid_text(X509_EXTENSION_get_object(e));
		c->info.rgExtension[i].fCritical = X509_EXTENSION_get_critical(e);
		ASN1_OCTET_STRING *v = X509_EXTENSION_get_data(e);
		c->info.rgExtension[i].Value.cbData = v->length;
		c->info.rgExtension[i].Value.pbData = dup_bytes(v->data, v->length);
	}
	X509_CRL_free(crl);
	return &c->pub;
}

WINAPI const CRL_CONTEXT *CertDuplicateCRLContext(const CRL_CONTEXT *p)
{
	if (p)
		__atomic_add_fetch(&((crl_ctx *)p)->refs, 1, __ATOMIC_SEQ_CST);
	return p;
}

WINAPI BOOL CertFreeCRLContext(const CRL_CONTEXT *p)
{
	crl_ctx *c = (crl_ctx *)p;
	if (!c || __atomic_sub_fetch(&c->refs, 1, __ATOMIC_SEQ_CST) > 0)
		return 1;
	/* the few strings and blobs of a CRL are left to the process; the context itself is freed */
	free(c->pub.pbCrlEncoded);
	free(c);
	return 1;
}

static void store_push_crl(store *s, const CRL_CONTEXT *c)
{
	s->crls = realloc(s->crls, (s->ncrls + 1) * sizeof *s->crls);
	((CRL_CONTEXT *)c)->hCertStore = s;
	s->crls[s->ncrls++] = c;
}

static void store_load_crl(store *s, const char *name)
{
	char path[4096];
	snprintf(path, sizeof path, "%s/%s", s->dir, name);
	FILE *f = fopen(path, "rb");
	if (!f)
		return;
	BYTE buf[1 << 16];
	size_t n = fread(buf, 1, sizeof buf, f);
	fclose(f);
	const CRL_CONTEXT *c = CertCreateCRLContext(0x10001, buf, n);
	if (c)
		store_push_crl(s, c);
}

/* Adds a CRL to the store, and for a folder store writes it there. */
int store_add_crl(store *s, const BYTE *der, size_t len)
{
	if (s->dir) {
		if (s->readonly)
			FAIL(5);
		unsigned char md[20];
		SHA1(der, len, md);
		char path[4096];
		int n = snprintf(path, sizeof path, "%s/", s->dir);
		for (int i = 0; i < 20; i++)
			n += snprintf(path + n, sizeof path - n, "%02x", md[i]);
		snprintf(path + n, sizeof path - n, ".crl");
		mkdirs(s->dir);
		FILE *f = fopen(path, "wb");
		if (!f)
			FAIL(5);
		fwrite(der, 1, len, f);
		fclose(f);
	}
	const CRL_CONTEXT *c = CertCreateCRLContext(0x10001, der, len);
	if (!c)
		return 0;
	store_push_crl(s, c);
	return 1;
}

WINAPI const CRL_CONTEXT *CertEnumCRLsInStore(HCERTSTORE h, const CRL_CONTEXT *prev)
{
	store *s = h;
	int start = 0;
	if (prev) {
		start = s->ncrls;
		for (int i = 0; i < s->ncrls; i++)
			if (s->crls[i] == prev)
				start = i + 1;
		CertFreeCRLContext(prev);
	}
	if (start >= s->ncrls) {
		errno = CRYPT_E_NOT_FOUND;
		return NULL;
	}
	return CertDuplicateCRLContext(s->crls[start]);
}

/* ---- names ---- */

static int utf8_to_utf16(const char *s, WCHAR *out, int max)
{
	int n = 0;
	const unsigned char *p = (const unsigned char *)s;
	while (*p) {
		uint32_t cp;
		if (*p < 0x80) cp = *p++;
		else if ((*p & 0xe0) == 0xc0 && p[1]) { cp = ((p[0] & 0x1f) << 6) | (p[1] & 0x3f); p += 2; }
		else if ((*p & 0xf0) == 0xe0 && p[1] && p[2]) { cp = ((p[0] & 0x0f) << 12) | ((p[1] & 0x3f) << 6) | (p[2] & 0x3f); p += 3; }
		else if (p[1] && p[2] && p[3]) { cp = ((p[0] & 0x07) << 18) | ((p[1] & 0x3f) << 12) | ((p[2] & 0x3f) << 6) | (p[3] & 0x3f); p += 4; }
		else break;
		if (cp >= 0x10000) {
			cp -= 0x10000;
			if (out && n + 1 < max) { out[n] = 0xd800 | (cp >> 10); out[n + 1] = 0xdc00 | (cp & 0x3ff); }
			n += 2;
		} else {
			if (out && n < max) out[n] = cp;
			n++;
		}
	}
	return n;
}

static char *utf16_to_utf8(const WCHAR *w)
{
	size_t n = 0;
	while (w[n])
		n++;
	char *r = malloc(n * 4 + 1), *o = r;
	for (size_t i = 0; i < n; i++) {
		uint32_t cp = w[i];
		if (cp >= 0xd800 && cp < 0xdc00 && i + 1 < n) {
			cp = 0x10000 + ((cp - 0xd800) << 10) + (w[++i] - 0xdc00);
		}
		if (cp < 0x80) *o++ = cp;
		else if (cp < 0x800) { *o++ = 0xc0 | (cp >> 6); *o++ = 0x80 | (cp & 0x3f); }
		else if (cp < 0x10000) { *o++ = 0xe0 | (cp >> 12); *o++ = 0x80 | ((cp >> 6) & 0x3f); *o++ = 0x80 | (cp & 0x3f); }
		else { *o++ = 0xf0 | (cp >> 18); *o++ = 0x80 | ((cp >> 12) & 0x3f); *o++ = 0x80 | ((cp >> 6) & 0x3f); *o++ = 0x80 | (cp & 0x3f); }
	}
	*o = 0;
	return r;
}

/* Copies a UTF-8 string out as UTF-16 with its terminator; returns the characters needed or copied. */
static DWORD wstr_out(const char *s, WCHAR *out, DWORD cch)
{
	DWORD need = utf8_to_utf16(s, NULL, 0) + 1;
	if (!out || cch == 0)
		return need;
	DWORD n = utf8_to_utf16(s, out, cch - 1);
	if (n > cch - 1)
		n = cch - 1;
	out[n] = 0;
	return n + 1;
}

static char *entry_text(X509_NAME_ENTRY *e)
{
	unsigned char *u = NULL;
	int len = ASN1_STRING_to_UTF8(&u, X509_NAME_ENTRY_get_data(e));
	char *r = malloc(len > 0 ? len + 1 : 1);
	if (len > 0)
		memcpy(r, u, len);
	r[len > 0 ? len : 0] = 0;
	OPENSSL_free(u);
	return r;
}

static const struct { int nid; const char *key; } x500_keys[] = {
	{ NID_commonName, "CN" }, { NID_organizationName, "O" }, { NID_organizationalUnitName, "OU" },
	{ NID_countryName, "C" }, { NID_localityName, "L" }, { NID_stateOrProvinceName, "S" },
	{ NID_streetAddress, "STREET" }, { NID_pkcs9_emailAddress, "E" }, { NID_surname, "SN" },
	{ NID_givenName, "G" }, { NID_title, "T" }, { NID_serialNumber, "SERIALNUMBER" },
	{ NID_initials, "I" }, { NID_domainComponent, "DC" }, { NID_dnQualifier, "DNQUALIFIER" },
};

static char *name_to_str(X509_NAME *name)
{
	size_t cap = 256, len = 0;
	char *r = malloc(cap);
	r[0] = 0;
	int n = X509_NAME_entry_count(name);
	for (int i = 0; i < n; i++) {
		X509_NAME_ENTRY *e = X509_NAME_get_entry(name, i);
		int nid = OBJ_obj2nid(X509_NAME_ENTRY_get_object(e));
		char key[128] = "";
		for (size_t k = 0; k < sizeof x500_keys / sizeof *x500_keys; k++)
			if (x500_keys[k].nid == nid)
				strcpy(key, x500_keys[k].key);
		if (!key[0]) {
			strcpy(key, "OID.");
			OBJ_obj2txt(key + 4, sizeof key - 4, X509_NAME_ENTRY_get_object(e), 1);
		}
		char *v = entry_text(e);
		int quote = *v == 0 || v[0] == ' ' || v[strlen(v) - 1] == ' ' || strpbrk(v, ",+=\"\n<>#;") != NULL;
		size_t need = len + strlen(key) + strlen(v) * 2 + 8;
		if (need > cap)
			r = realloc(r, cap = need * 2);
		len += sprintf(r + len, "%s%s=", i ? ", " : "", key);
		if (quote)
			r[len++] = '"';
		for (char *c = v; *c; c++) {
			if (quote && *c == '"')
				r[len++] = '"';
			r[len++] = *c;
		}
		if (quote)
			r[len++] = '"';
		r[len] = 0;
		free(v);
	}
	return r;
}

WINAPI DWORD CertNameToStrW(DWORD enc, const CRYPT_BLOB *name, DWORD type, WCHAR *psz, DWORD csz)
{
	const unsigned char *p = name->pbData;
	X509_NAME *n = d2i_X509_NAME(NULL, &p, name->cbData);
	if (!n) {
		if (psz && csz)
			psz[0] = 0;
		return 1;
	}
	char *s = name_to_str(n);
	X509_NAME_free(n);
	DWORD r = wstr_out(s, psz, csz);
	free(s);
	return r;
}

#define CERT_NAME_EMAIL_TYPE 1
#define CERT_NAME_RDN_TYPE 2
#define CERT_NAME_ATTR_TYPE 3
#define CERT_NAME_SIMPLE_DISPLAY_TYPE 4
#define CERT_NAME_FRIENDLY_DISPLAY_TYPE 5
#define CERT_NAME_ISSUER_FLAG 1

static char *first_of(X509_NAME *n, int nid)
{
	int i = X509_NAME_get_index_by_NID(n, nid, -1);
	return i < 0 ? NULL : entry_text(X509_NAME_get_entry(n, i));
}

WINAPI DWORD CertGetNameStringW(const CERT_CONTEXT *p, DWORD type, DWORD flags, const char *typePara,
                               WCHAR *out, DWORD cch)
{
	cert_ctx *c = (cert_ctx *)p;
	X509_NAME *n = (flags & CERT_NAME_ISSUER_FLAG) ? X509_get_issuer_name(c->x509) : X509_get_subject_name(c->x509);
	char *s = NULL;
	switch (type) {
	case CERT_NAME_EMAIL_TYPE:
		s = first_of(n, NID_pkcs9_emailAddress);
		break;
	case CERT_NAME_RDN_TYPE:
		s = name_to_str(n);
		break;
	case CERT_NAME_ATTR_TYPE:
		if (typePara) {
			ASN1_OBJECT *o = OBJ_txt2obj(typePara, 1);
			int i = o ? X509_NAME_get_index_by_OBJ(n, o, -1) : -1;
			if (i >= 0)
				s = entry_text(X509_NAME_get_entry(n, i));
			ASN1_OBJECT_free(o);
		}
		break;
	default: {
		static const int order[] = { NID_commonName, NID_organizationalUnitName, NID_organizationName, NID_pkcs9_emailAddress };
		for (size_t i = 0; !s && i < sizeof order / sizeof *order; i++)
			s = first_of(n, order[i]);
		if (!s && X509_NAME_entry_count(n) > 0)
			s = entry_text(X509_NAME_get_entry(n, 0));
	}
	}
	DWORD r = wstr_out(s ? s : "", out, cch);
	free(s);
	return r;
}

/* Parses "CN=a, O=\"b, c\"" (',' or ';' between parts, values quoted with doubled quotes) into a DER name. */
WINAPI BOOL CertStrToNameW(DWORD enc, const WCHAR *x500, DWORD type, void *reserved, BYTE *out, DWORD *pcb,
                           const WCHAR **ppszError)
{
	standin_init();
	char *s = utf16_to_utf8(x500), *p = s;
	X509_NAME *n = X509_NAME_new();
	int ok = 1;
	while (*p && ok) {
		while (*p == ' ' || *p == ',' || *p == ';')
			p++;
		if (!*p)
			break;
		char *eq = strchr(p, '=');
		if (!eq) { ok = 0; break; }
		char key[128];
		size_t kl = eq - p;
		while (kl && p[kl - 1] == ' ')
			kl--;
		snprintf(key, sizeof key, "%.*s", (int)kl, p);
		p = eq + 1;
		while (*p == ' ')
			p++;
		char *val = malloc(strlen(p) + 1), *v = val;
		if (*p == '"') {
			p++;
			while (*p && !(*p == '"' && p[1] != '"')) {
				if (*p == '"')
					p++;
				*v++ = *p++;
			}
			if (*p == '"')
				p++;
		} else {
			while (*p && *p != ',' && *p != ';')
				*v++ = *p++;
			while (v > val && v[-1] == ' ')
				v--;
		}
		*v = 0;
		int nid = NID_undef;
		for (size_t k = 0; k < sizeof x500_keys / sizeof *x500_keys; k++)
			if (strcasecmp(x500_keys[k].key, key) == 0)
				nid = x500_keys[k].nid;
		ASN1_OBJECT *o = nid != NID_undef ? OBJ_nid2obj(nid)
		               : OBJ_txt2obj(strncasecmp(key, "OID.", 4) == 0 ? key + 4 : key, 1);
		ok = o && X509_NAME_add_entry_by_OBJ(n, o, MBSTRING_UTF8, (unsigned char *)val, -1, -1, 0);
		if (nid == NID_undef)
			ASN1_OBJECT_free(o);
		free(val);
	}
	free(s);
	if (!ok) {
		X509_NAME_free(n);
		FAIL(CRYPT_E_INVALID_X500_STRING_VALUE);
	}
	unsigned char *der = NULL;
	int len = i2d_X509_NAME(n, &der);
	X509_NAME_free(n);
	int r = blob_out(der, len, out, pcb);
	int e = errno;
	OPENSSL_free(der);
	errno = e;
	return r;
}

/* ---- properties ---- */

#define CERT_KEY_PROV_INFO_PROP_ID 2
#define CERT_SHA1_HASH_PROP_ID 3
#define CERT_MD5_HASH_PROP_ID 4
#define CERT_KEY_IDENTIFIER_PROP_ID 20

typedef struct {
	WCHAR *pwszContainerName;
	WCHAR *pwszProvName;
	DWORD dwProvType;
	DWORD dwFlags;
	DWORD cProvParam;
	void *rgProvParam;
	DWORD dwKeySpec;
} CRYPT_KEY_PROV_INFO;

WINAPI BOOL CertGetCertificateContextProperty(const CERT_CONTEXT *p, DWORD prop, void *pv, DWORD *pcb)
{
	cert_ctx *c = (cert_ctx *)p;
	unsigned char md[64];
	switch (prop) {
	case CERT_SHA1_HASH_PROP_ID:
		SHA1(p->pbCertEncoded, p->cbCertEncoded, md);
		return blob_out(md, 20, pv, pcb);
	case CERT_MD5_HASH_PROP_ID:
		MD5(p->pbCertEncoded, p->cbCertEncoded, md);
		return blob_out(md, 16, pv, pcb);
	case CERT_KEY_IDENTIFIER_PROP_ID: {
		const ASN1_OCTET_STRING *ski = X509_get0_subject_key_id(c->x509);
		if (!ski)
			FAIL(CRYPT_E_NOT_FOUND);
		return blob_out(ski->data, ski->length, pv, pcb);
	}
	case CERT_KEY_PROV_INFO_PROP_ID: {
		if (!c->key_path && !c->mem_key)
			FAIL(CRYPT_E_NOT_FOUND);
		const char *prov = "OpenSSL key file";
		const char *container = c->key_path ? c->key_path : "";
		DWORD lc = utf8_to_utf16(container, NULL, 0) + 1, lp = utf8_to_utf16(prov, NULL, 0) + 1;
		DWORD need = sizeof(CRYPT_KEY_PROV_INFO) + (lc + lp) * sizeof(WCHAR);
		if (!pv) {
			*pcb = need;
			return 1;
		}
		if (*pcb < need) {
			*pcb = need;
			FAIL(ERROR_MORE_DATA);
		}
		CRYPT_KEY_PROV_INFO *ki = pv;
		memset(ki, 0, sizeof *ki);
		ki->pwszContainerName = (WCHAR *)(ki + 1);
		ki->pwszProvName = ki->pwszContainerName + lc;
		wstr_out(container, ki->pwszContainerName, lc);
		wstr_out(prov, ki->pwszProvName, lp);
		ki->dwProvType = 80;
		ki->dwKeySpec = 1; /* AT_KEYEXCHANGE */
		*pcb = need;
		return 1;
	}
	}
	FAIL(CRYPT_E_NOT_FOUND);
}

/* ---- OID information ---- */

static const WCHAR w_empty[] = { 0 };
static CRYPT_OID_INFO oid_table[] = {
	{ sizeof(CRYPT_OID_INFO), "1.2.643.7.1.1.2.2", w_empty, 1, 0x8021, { 0, NULL } },
	{ sizeof(CRYPT_OID_INFO), "1.2.643.7.1.1.2.3", w_empty, 1, 0x8022, { 0, NULL } },
	{ sizeof(CRYPT_OID_INFO), "1.2.643.2.2.9", w_empty, 1, 0x801e, { 0, NULL } },
	{ sizeof(CRYPT_OID_INFO), "1.3.14.3.2.26", w_empty, 1, 0x8004, { 0, NULL } },
	{ sizeof(CRYPT_OID_INFO), "1.2.840.113549.2.5", w_empty, 1, 0x8003, { 0, NULL } },
	{ sizeof(CRYPT_OID_INFO), "2.16.840.1.101.3.4.2.1", w_empty, 1, 0x800c, { 0, NULL } },
	{ sizeof(CRYPT_OID_INFO), "2.16.840.1.101.3.4.2.2", w_empty, 1, 0x800d, { 0, NULL } },
	{ sizeof(CRYPT_OID_INFO), "2.16.840.1.101.3.4.2.3", w_empty, 1, 0x800e, { 0, NULL } },
	{ sizeof(CRYPT_OID_INFO), "1.2.643.2.2.21", w_empty, 2, 0x661e, { 0, NULL } },
	{ sizeof(CRYPT_OID_INFO), "1.2.840.113549.3.7", w_empty, 2, 0x6603, { 0, NULL } },
	{ sizeof(CRYPT_OID_INFO), "2.16.840.1.101.3.4.1.42", w_empty, 2, 0x6610, { 0, NULL } },
	{ sizeof(CRYPT_OID_INFO), "1.2.643.7.1.1.1.1", w_empty, 3, 0x2e49, { 0, NULL } },
	{ sizeof(CRYPT_OID_INFO), "1.2.643.7.1.1.1.2", w_empty, 3, 0x2e3d, { 0, NULL } },
	{ sizeof(CRYPT_OID_INFO), "1.2.643.2.2.19", w_empty, 3, 0x2e23, { 0, NULL } },
	{ sizeof(CRYPT_OID_INFO), "1.2.840.113549.1.1.1", w_empty, 3, 0xa400, { 0, NULL } },
	{ sizeof(CRYPT_OID_INFO), "1.2.643.7.1.1.3.2", w_empty, 4, 0x8021, { 0, NULL } },
	{ sizeof(CRYPT_OID_INFO), "1.2.643.7.1.1.3.3", w_empty, 4, 0x8022, { 0, NULL } },
	{ sizeof(CRYPT_OID_INFO), "1.2.643.2.2.3", w_empty, 4, 0x801e, { 0, NULL } },
	{ sizeof(CRYPT_OID_INFO), "1.2.840.113549.1.1.11", w_empty, 4, 0x800c, { 0, NULL } },
	{ sizeof(CRYPT_OID_INFO), "1.2.840.113549.1.1.5", w_empty, 4, 0x8004, { 0, NULL } },
};

#define CRYPT_OID_INFO_OID_KEY 1
#define CRYPT_OID_INFO_ALGID_KEY 3

WINAPI const CRYPT_OID_INFO *CryptFindOIDInfo(DWORD keyType, const void *key, DWORD group)
{
	for (size_t i = 0; i < sizeof oid_table / sizeof *oid_table; i++) {
		CRYPT_OID_INFO *o = &oid_table[i];
		if (group && o->dwGroupId != group)
			continue;
		if (keyType == CRYPT_OID_INFO_OID_KEY && strcmp(o->pszOID, key) == 0)
			return o;
		if (keyType == CRYPT_OID_INFO_ALGID_KEY && o->Algid == *(const DWORD *)key)
			return o;
	}
	return NULL;
}

const EVP_MD *md_by_oid(const char *oid)
{
	standin_init();
	ASN1_OBJECT *o = OBJ_txt2obj(oid, 1);
	const EVP_MD *md = o ? EVP_get_digestbyobj(o) : NULL;
	ASN1_OBJECT_free(o);
	return md;
}

const EVP_CIPHER *cipher_by_oid(const char *oid)
{
	standin_init();
	ASN1_OBJECT *o = OBJ_txt2obj(oid, 1);
	const EVP_CIPHER *c = o ? EVP_get_cipherbyobj(o) : NULL;
	ASN1_OBJECT_free(o);
	return c;
}

/* ---- decoding ---- */

typedef struct { CRYPT_BLOB KeyId; CRYPT_BLOB CertIssuer; CRYPT_BLOB CertSerialNumber; } CERT_AUTHORITY_KEY_ID_INFO;
typedef struct { DWORD cAltEntry; void *rgAltEntry; } CERT_ALT_NAME_INFO;
typedef struct { CRYPT_BLOB KeyId; CERT_ALT_NAME_INFO AuthorityCertIssuer; CRYPT_BLOB AuthorityCertSerialNumber; } CERT_AUTHORITY_KEY_ID2_INFO;

#define X509_AUTHORITY_KEY_ID ((const char *)9)
#define X509_AUTHORITY_KEY_ID2 ((const char *)31)

/* Decodes the authority key identifier extensions (szOID_AUTHORITY_KEY_IDENTIFIER[2]) into one
 * self-contained buffer: the structure first, the bytes it points at after it. */
WINAPI BOOL CryptDecodeObject(DWORD enc, const char *type, const BYTE *pb, DWORD cb, DWORD flags, void *pv, DWORD *pcb)
{
	standin_init();
	int v2;
	if (type == X509_AUTHORITY_KEY_ID2 || ((uintptr_t)type > 0xffff && strcmp(type, "2.5.29.35") == 0))
		v2 = 1;
	else if (type == X509_AUTHORITY_KEY_ID || ((uintptr_t)type > 0xffff && strcmp(type, "2.5.29.1") == 0))
		v2 = 0;
	else
		FAIL(CRYPT_E_BAD_ENCODE);
	/* both forms start with [0] keyIdentifier; the serial ([2] in v2) follows */
	const unsigned char *p = pb;
	AUTHORITY_KEYID *aki = d2i_AUTHORITY_KEYID(NULL, &p, cb);
	if (!aki)
		FAIL(CRYPT_E_ASN1_BADTAG);
	int kl = aki->keyid ? aki->keyid->length : 0;
	int sl = aki->serial ? aki->serial->length : 0;
	size_t head = v2 ? sizeof(CERT_AUTHORITY_KEY_ID2_INFO) : sizeof(CERT_AUTHORITY_KEY_ID_INFO);
	DWORD need = head + kl + sl;
	if (!pv || *pcb < need) {
		int more = pv != NULL;
		*pcb = need;
		AUTHORITY_KEYID_free(aki);
		if (more)
			FAIL(ERROR_MORE_DATA);
		return 1;
	}
	memset(pv, 0, head);
	BYTE *data = (BYTE *)pv + head;
	CRYPT_BLOB key = { kl, kl ? data : NULL }, serial = { sl, sl ? data + kl : NULL };
	if (kl)
		memcpy(data, aki->keyid->data, kl);
	for (int i = 0; i < sl; i++)
		data[kl + i] = aki->serial->data[sl - 1 - i];
	if (v2) {
		CERT_AUTHORITY_KEY_ID2_INFO *r = pv;
		r->KeyId = key;
		r->AuthorityCertSerialNumber = serial;
	} else {
		CERT_AUTHORITY_KEY_ID_INFO *r = pv;
		r->KeyId = key;
		r->CertSerialNumber = serial;
	}
	*pcb = need;
	AUTHORITY_KEYID_free(aki);
	return 1;
}

/* The public key of the live certificate whose CERT_PUBLIC_KEY_INFO this is (a copy of it). */
EVP_PKEY *cert_key_by_spki(const CERT_PUBLIC_KEY_INFO *info)
{
	EVP_PKEY *k = NULL;
	pthread_mutex_lock(&live_lock);
	for (cert_ctx *c = live_head; c; c = c->next_live) {
		const CRYPT_BIT_BLOB *b = &c->info.SubjectPublicKeyInfo.PublicKey;
		if (b->pbData == info->PublicKey.pbData ||
		    (b->cbData == info->PublicKey.cbData && memcmp(b->pbData, info->PublicKey.pbData, b->cbData) == 0)) {
			k = X509_get_pubkey(c->x509);
			break;
		}
	}
	pthread_mutex_unlock(&live_lock);
	ERR_clear_error();
	return k;
}

/* ---- self-signed certificates ---- */

typedef struct { uint16_t wYear, wMonth, wDayOfWeek, wDay, wHour, wMinute, wSecond, wMilliseconds; } SYSTEMTIME;

static ASN1_TIME *systemtime(const SYSTEMTIME *st)
{
	struct tm tm;
	memset(&tm, 0, sizeof tm);
	tm.tm_year = st->wYear - 1900;
	tm.tm_mon = st->wMonth - 1;
	tm.tm_mday = st->wDay;
	tm.tm_hour = st->wHour;
	tm.tm_min = st->wMinute;
	tm.tm_sec = st->wSecond;
	return ASN1_TIME_set(NULL, timegm(&tm));
}

/* A certificate for the subject signed with a new key: GOST R 34.10-2012 (256) when the gost
 * engine is there, else RSA; the key stays with the context (the CryptoAPI default container). */
WINAPI const CERT_CONTEXT *CertCreateSelfSignCertificate(HCRYPTPROV hprov, const CRYPT_BLOB *subject, DWORD flags,
                                                         void *keyProvInfo, void *sigAlg, const SYSTEMTIME *start,
                                                         const SYSTEMTIME *end, void *exts)
{
	standin_init();
	const unsigned char *p = subject->pbData;
	X509_NAME *name = d2i_X509_NAME(NULL, &p, subject->cbData);
	if (!name) {
		errno = CRYPT_E_ASN1_BADTAG;
		return NULL;
	}
	EVP_PKEY *key = NULL;
	const EVP_MD *md = NULL;
	EVP_PKEY_CTX *kc = EVP_PKEY_CTX_new_id(NID_id_GostR3410_2012_256, NULL);
	if (kc && EVP_PKEY_keygen_init(kc) > 0 && EVP_PKEY_CTX_ctrl_str(kc, "paramset", "A") > 0 &&
	    EVP_PKEY_keygen(kc, &key) > 0)
		md = EVP_get_digestbynid(NID_id_GostR3411_2012_256);
	EVP_PKEY_CTX_free(kc);
	if (!md) {
		EVP_PKEY_free(key);
		key = EVP_RSA_gen(2048);
		md = EVP_sha256();
	}
	ERR_clear_error();
	X509 *x = X509_new();
	X509_set_version(x, 2);
	BIGNUM *bn = BN_new();
	BN_rand(bn, 64, BN_RAND_TOP_ANY, BN_RAND_BOTTOM_ANY);
	BN_to_ASN1_INTEGER(bn, X509_get_serialNumber(x));
	BN_free(bn);
	X509_set_subject_name(x, name);
	X509_set_issuer_name(x, name);
	X509_NAME_free(name);
	ASN1_TIME *t0 = start ? systemtime(start) : X509_gmtime_adj(NULL, 0);
	ASN1_TIME *t1 = end ? systemtime(end) : X509_gmtime_adj(NULL, 365L * 24 * 3600);
	X509_set1_notBefore(x, t0);
	X509_set1_notAfter(x, t1);
	ASN1_TIME_free(t0);
	ASN1_TIME_free(t1);
	X509_set_pubkey(x, key);
	if (!key || !X509_sign(x, key, md)) {
		ERR_clear_error();
		X509_free(x);
		EVP_PKEY_free(key);
		errno = NTE_BAD_ALGID;
		return NULL;
	}
	cert_ctx *c = cert_from_x509(x);
	c->mem_key = key;
	return &c->pub;
}
