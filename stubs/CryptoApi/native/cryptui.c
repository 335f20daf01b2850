/*
 * Stand-in for cryptui.dll (the CryptoAPI certificate dialogs): viewing a certificate shows its
 * subject, issuer and validity in a small window (xmessage, when there is a display; else the
 * text goes to standard error); selecting a certificate from a store offers the store's
 * certificates as buttons of such a window (the first one without a display); the import wizard
 * reads a certificate or CRL file into a store without asking anything.
 */
#define _GNU_SOURCE
#include "wincrypt.h"
#include <stdlib.h>
#include <string.h>
#include <stdio.h>
#include <unistd.h>
#include <sys/wait.h>
#include <openssl/pem.h>
#include <openssl/err.h>
#include <openssl/sha.h>

typedef struct {
	DWORD dwSize;
	void *hwndParent;
	DWORD dwFlags;
	const WCHAR *szTitle;
	const CERT_CONTEXT *pCertContext;
	/* the rest is not used by the stand-in */
} CRYPTUI_VIEWCERTIFICATE_STRUCTW;

typedef struct {
	DWORD dwSize;
	DWORD dwSubjectChoice;
	const WCHAR *pwszFileName;
	DWORD dwFlags;
	const WCHAR *pwszPassword;
} CRYPTUI_WIZ_IMPORT_SRC_INFO;

static char *narrow(const WCHAR *w)
{
	size_t n = 0;
	while (w && w[n])
		n++;
	char *r = malloc(n * 3 + 1), *o = r;
	for (size_t i = 0; i < n; i++) {
		unsigned cp = w[i];
		if (cp < 0x80) *o++ = cp;
		else if (cp < 0x800) { *o++ = 0xc0 | (cp >> 6); *o++ = 0x80 | (cp & 0x3f); }
		else { *o++ = 0xe0 | (cp >> 12); *o++ = 0x80 | ((cp >> 6) & 0x3f); *o++ = 0x80 | (cp & 0x3f); }
	}
	*o = 0;
	return r;
}

static char *name_line(X509_NAME *n)
{
	BIO *b = BIO_new(BIO_s_mem());
	X509_NAME_print_ex(b, n, 0, XN_FLAG_ONELINE & ~ASN1_STRFLGS_ESC_MSB);
	char *p;
	long l = BIO_get_mem_data(b, &p);
	char *r = strndup(p, l);
	BIO_free(b);
	return r;
}

static char *time_line(const ASN1_TIME *t)
{
	BIO *b = BIO_new(BIO_s_mem());
	ASN1_TIME_print(b, t);
	char *p;
	long l = BIO_get_mem_data(b, &p);
	char *r = strndup(p, l);
	BIO_free(b);
	return r;
}

/* Runs xmessage with the text and buttons; returns its exit code, or -1 without a display. */
static int show_window(const char *title, const char *text, const char *buttons)
{
	if (!getenv("DISPLAY") || access("/usr/bin/xmessage", X_OK) != 0)
		return -1;
	pid_t pid = fork();
	if (pid < 0)
		return -1;
	if (pid == 0) {
		execl("/usr/bin/xmessage", "xmessage", "-center", "-title", title, "-buttons", buttons, text, (char *)NULL);
		_exit(127);
	}
	int st;
	if (waitpid(pid, &st, 0) < 0 || !WIFEXITED(st) || WEXITSTATUS(st) == 127)
		return -1;
	return WEXITSTATUS(st);
}

WINAPI BOOL CryptUIDlgViewCertificateW(const CRYPTUI_VIEWCERTIFICATE_STRUCTW *info, BOOL *changed)
{
	if (!info || !info->pCertContext)
		FAIL(ERROR_INVALID_PARAMETER);
	cert_ctx *c = (cert_ctx *)info->pCertContext;
	char *subject = name_line(X509_get_subject_name(c->x509)), *issuer = name_line(X509_get_issuer_name(c->x509));
	char *from = time_line(X509_get0_notBefore(c->x509)), *to = time_line(X509_get0_notAfter(c->x509));
	char *title = info->szTitle ? narrow(info->szTitle) : strdup("Certificate");
	char *text;
	if (asprintf(&text, "Subject: %s\nIssuer: %s\nValid from: %s\nValid to: %s", subject, issuer, from, to) < 0)
		text = NULL;
	if (text && show_window(title, text, "OK:0") < 0)
		fprintf(stderr, "%s\n%s\n", title, text);
	free(subject);
	free(issuer);
	free(from);
	free(to);
	free(title);
	free(text);
	if (changed)
		*changed = 0;
	return 1;
}

WINAPI const CERT_CONTEXT *CryptUIDlgSelectCertificateFromStoreW(HCERTSTORE h, void *hwnd, const WCHAR *title,
                                                                 const WCHAR *display, DWORD dontUse, DWORD flags,
                                                                 void *reserved)
{
	store *s = h;
	if (!s || s->magic != STORE_MAGIC || s->count == 0) {
		errno = ERROR_CANCELLED;
		return NULL;
	}
	int chosen = 0;
	char *t = title ? narrow(title) : strdup("Select a certificate");
	char *d = display ? narrow(display) : strdup("");
	size_t cap = 64;
	char *buttons = malloc(cap);
	buttons[0] = 0;
	for (int i = 0; i < s->count && i < 9; i++) {
		X509_NAME *n = X509_get_subject_name(s->certs[i]->x509);
		int idx = X509_NAME_get_index_by_NID(n, NID_commonName, -1);
		char label[80] = "certificate";
		if (idx >= 0) {
			const ASN1_STRING *v = X509_NAME_ENTRY_get_data(X509_NAME_get_entry(n, idx));
			snprintf(label, sizeof label, "%.*s", v->length > 60 ? 60 : v->length, (const char *)v->data);
		}
		for (char *p = label; *p; p++)
			if (*p == ',' || *p == ':')
				*p = ' ';
		buttons = realloc(buttons, cap += strlen(label) + 16);
		sprintf(buttons + strlen(buttons), "%s:%d,", label, 10 + i);
	}
	strcat(buttons, "Cancel:1");
	int r = show_window(t, *d ? d : t, buttons);
	free(t);
	free(d);
	free(buttons);
	if (r == 1) {
		errno = ERROR_CANCELLED;
		return NULL;
	}
	if (r >= 10 && r - 10 < s->count)
		chosen = r - 10;
	return &cert_ref(s->certs[chosen])->pub;
}

extern BOOL CertAddCertificateContextToStore(HCERTSTORE, const CERT_CONTEXT *, DWORD, const CERT_CONTEXT **);
extern BOOL CertFreeCertificateContext(const CERT_CONTEXT *);
int store_add_crl(store *s, const BYTE *der, size_t len);

/* Reads the file of a certificate (DER or PEM) or a CRL into the store. */
WINAPI BOOL CryptUIWizImport(DWORD flags, void *hwnd, const WCHAR *title, const CRYPTUI_WIZ_IMPORT_SRC_INFO *src,
                             HCERTSTORE dest)
{
	standin_init();
	if (!src || src->dwSubjectChoice != 1 || !src->pwszFileName || !dest)
		FAIL(ERROR_INVALID_PARAMETER);
	char *path = narrow(src->pwszFileName);
	FILE *f = fopen(path, "rb");
	free(path);
	if (!f)
		FAIL(2);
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
	int ok;
	if (c) {
		ok = CertAddCertificateContextToStore(dest, &c->pub, 3 /* REPLACE_EXISTING */, NULL);
		int e = errno;
		cert_unref(c);
		errno = e;
	} else {
		const unsigned char *p = buf;
		X509_CRL *crl = d2i_X509_CRL(NULL, &p, len);
		if (!crl) {
			BIO *b = BIO_new_mem_buf(buf, (int)len);
			crl = PEM_read_bio_X509_CRL(b, NULL, NULL, NULL);
			BIO_free(b);
		}
		ERR_clear_error();
		if (crl) {
			unsigned char *der = NULL;
			int dl = i2d_X509_CRL(crl, &der);
			ok = store_add_crl(dest, der, dl);
			OPENSSL_free(der);
			X509_CRL_free(crl);
		} else {
			ok = 0;
			errno = CRYPT_E_BAD_ENCODE;
		}
	}
	free(buf);
	return ok;
}
